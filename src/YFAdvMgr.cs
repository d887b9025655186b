/*
 * Singleton MonoBehaviour that routes ad requests to an SDK wrapper component and an Android
 * bridge object. Awake reads stored ad IDs from PlayerPrefs. If all three are empty, it asks
 * HttpWork.GetPosId and initializes only when that reports success. Otherwise it initializes at
 * once. After initialization, the LoadSplash coroutine requests the splash and reward ads. Start
 * runs a logo timer in parallel, and SplashAdOver, reached from the timer or from outside, ends
 * the splash phase. The isInit flag gates reward loading and showing, and reward listeners run
 * only when CallReward is invoked.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ELBERA.ADV.ChangShangJia;
using YFFrame;

namespace ELBERA.ADV
{
    /// <summary>
    /// 广告
    /// </summary>
    public class YFAdvMgr : UnitySingleton<YFAdvMgr>
    {
        //开屏Logo
        public GameObject AwakeLogo;
        //开屏广告是否已展示
        public bool isSplashAdShow = false;

        //开屏Logo的协程
        Coroutine awakeCor;
        private int[] playCount;
        //广告回调
        System.Action rewardCallBack;
        //开屏回调
        System.Action splashCallBack;
        /// <summary>
        /// Fetched with GetComponent in InitSDK, so an Example component must sit on the same
        /// GameObject. It is null until then.
        /// </summary>
        Example csjExample;

        /// <summary>
        /// Stays false if the position-ID request fails, which leaves reward calls as no-ops.
        /// </summary>
        bool isInit;


        //所有广告的对象，也许有冗余
        public List<AdvRate> advRates = new List<AdvRate>();

        public string RewardUUID = "";

        //根据类型返回对应数组的Index
        int GetAdvRateListIndex(AdvType type)
        {
            // Returns the first matching entry, or -1 when the list is empty or has no entry of
            // that type.
            for (int i = 0; i < advRates.Count; i++)
            {
                if (advRates[i].advType == type)
                {
                    return i;
                }
            }
            return -1;
        }

        AndroidJavaObject _ajc;

        #region 广告时间统计
        public int adShowTime = 0;

        #endregion

        #region 广告逻辑

        void Awake()
        {
            // Lets the singleton base set itself up before the bridge and SDK are created.
            base.Awake();

            // AndroidJavaObject needs an Android Java runtime, so this bridge works only on
            // Android builds.
            _ajc = new AndroidJavaObject("com.selviro.adunitylib.Unity2AndroidAD");
            
            InitSDK();
        }

        private void InitSDK()
        {
            csjExample = GetComponent<Example>();

            YFAdvID.csj_appid = PlayerPrefs.GetString("CSJ_AppId", string.Empty);
            YFAdvID.csj_rewardVideoPosId = PlayerPrefs.GetString("CSJ_RewardId", string.Empty);
            YFAdvID.csj_splashPosId = PlayerPrefs.GetString("CSJ_SplashId", string.Empty);

            // The server lookup happens only when all three keys are missing. For example, if only
            // the app ID is stored, the else branch runs with empty position IDs.
            if(YFAdvID.csj_appid == string.Empty && YFAdvID.csj_rewardVideoPosId == string.Empty && YFAdvID.csj_splashPosId == string.Empty)
            {
                HttpWork.Instance.GetPosId((isSuccess) =>
                {
                    // This callback can arrive later, so reward calls made before it are silently
                    // skipped.
                    isInit = isSuccess;
                    if (isSuccess)
                    {
                        csjExample.InitializeSDK();
                        StartCoroutine(LoadSplash());
                    }
                    Debug.Log(isSuccess);
                });
            }
            else
            {
                isInit = true;
                csjExample.InitializeSDK();
                StartCoroutine(LoadSplash());
            }            
        }
        #endregion

        private void Start()
        {
            awakeCor = StartCoroutine(CloseAwakeLogo());
        }

        #region Splash

        IEnumerator LoadSplash()
        {
            yield return new WaitForSeconds(1.5f);
            LoadSplashAd();
            LoadExpressRewardAd();
        }       

        IEnumerator CloseAwakeLogo()
        {
            if (AwakeLogo != null)
                AwakeLogo.SetActive(true);
            // When IDs are already stored, the splash request goes out about 1.5 s after Awake.
            // That leaves roughly 3 s before this fallback closes the logo, unless isSplashAdShow
            // has been set.
            yield return new WaitForSeconds(4.5f);
            if (!isSplashAdShow)
            {
                SplashAdOver();
            }
        }
        #endregion

        #region 开屏广告

        public void LoadSplashAd()
        {
            csjExample.LoadSplashAd();
        }

        public void PreLoadSplash()
        {
        }

        public void SplashAdOver()
        {
            // Stopping the timer keeps the fallback from calling SplashAdOver a second time after
            // an ad has already ended the splash.
            if (awakeCor != null)
                StopCoroutine(awakeCor);

            if (AwakeLogo != null)
                AwakeLogo.SetActive(false);

            // Subscribers are not cleared, so each later call fires them again.
            if (splashCallBack != null)
                splashCallBack();
        }

        public void AddSplashOverCallBack(System.Action action)
        {
            // Multicast delegate: adding the same action twice makes it run twice, and each
            // removal drops one copy.
            splashCallBack += action;
        }

        public void RemoveSplashOverCallBack(System.Action action)
        {
            splashCallBack -= action;
        }
        #endregion

        #region 初始化广告SDK
        private static void callbackmethod(bool success, string message)
        {
            Debug.Log("`````````````````初始化``````" + success + "-----" + message);
        }
        #endregion

        #region 激励视频广告
        public void LoadExpressRewardAd()
        {
            if (isInit)
            {
                csjExample.LoadExpressRewardAd();
            }
        }

        public void ShowExpressRewardAd()
        {
            if (isInit)
            {
                // The ad is shown only inside the server callback, whatever isSuccess is, so
                // display waits for the server reply.
                HttpWork.Instance.AddAdvertToServer(YFAdvID.csj_rewardVideoPosId, "穿山甲", "激励", (isSuccess) =>
                {
                    csjExample.ShowExpressRewardAd();
                });
            }
            else
            {
                Debug.Log("ShowExpressRewardAd");
                return;
            }
        }

        public void AddRewardCloseCallBack(System.Action action)
        {
            rewardCallBack += action;
        }

        public void RemoveRewardCloseCallBack(System.Action action)
        {
            rewardCallBack -= action;
        }

        public void CallReward()
        {
            if (rewardCallBack != null)
                rewardCallBack();
        }

        /// <summary>
        /// Runs the same listeners as the parameterless overload.
        /// </summary>
        public void CallReward(string code)
        {  
            if (rewardCallBack != null)
                rewardCallBack();
        }
        #endregion

        #region 服务器数据上传
        public void CloseAdToServer(string content = "")
        {
            HttpWork.Instance.CloseAdvertToServer(null);
        }

        public void AddFullAdToServer(string content)
        {
            // The second comma-separated field picks the ID: "x,3" reports
            // baidu_intersititialVideoPosId, and "x,5" reports kuaishou_intersititialVideoPosId.
            // Any other value still reports, with an empty ID and name.
            string[] datas = content.Split(',');
            string advId = "";
            string advName = "";
            if (int.Parse(datas[1]) == 3)
            {
                advId = YFAdvID.baidu_intersititialVideoPosId;
                advName = "百度";
            }
            else if (int.Parse(datas[1]) == 5)
            {
                advId = YFAdvID.kuaishou_intersititialVideoPosId.ToString();
                advName = "快手";
            }
            HttpWork.Instance.AddAdvertToServer(advId, advName, "插屏", null);
        }
        #endregion

        #region 全屏广告
        public void LoadExpressFullScreenVideoAd()
        {
            csjExample.LoadExpressFullScreenVideoAd();
        }
        public void LoadExpressFullScreenVideoAdAgain()
        {
            // Invokes the Java method by name on the bridge, passing the stored ID.
            _ajc.Call("LoadBaiDuIntersititialAdAgain", YFAdvID.baidu_intersititialVideoPosId);
        }
        public void ShowExpressFullScreenVideoAd(AdvManufacturer adv)
        {
        }
        #endregion

        #region 图文广告
        public void LoadExpressBannerAd(AdvManufacturer adv)
        {
            // Only ChuanShanJia triggers a load; every other manufacturer does nothing.
            if (adv == AdvManufacturer.ChuanShanJia)
            {
                csjExample.LoadExpressBannerAd();
            }
        }

        public void ShowExpressBannerAd(AdvManufacturer adv)
        {
        }

        public void CloseBannerAd(AdvManufacturer adv)
        {
        }

        #endregion

        #region 信息流        
        public void LoadExpressFeedAd()
        {
            csjExample.LoadExpressFeedAd();
        }

        public void ShowExpressFeedAd()
        {
            csjExample.ShowExpressFeedAd();
        }

        #endregion

        /// <summary>
        /// 清理广告资源
        /// </summary>
        public void ClearAd()
        {
            // Releases the wrapper's ads; call this after the component has been fetched in
            // InitSDK.
            csjExample.DisposeAds();
        }
    }
}
