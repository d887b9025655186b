/*
 * Loads and shows ads through CsjSdk, using the placement IDs in YFAdvID. Load keeps every ad it
 * gets in ads, so DisposeAds can dispose them all. Splash, full-screen and banner ads show as soon
 * as they load. Reward and feed ads wait in fields until their Show call. Splash and reward events
 * call the YFAdvMgr component on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELBERA.ADV.ChangShangJia
{
    //穿山甲广告的加载与展示
    public class Example : MonoBehaviour
    {
        //加载到的广告，清理时销毁
        List<CsjAd> ads = new List<CsjAd>();
        CsjAd rewardAd;
        CsjAd feedAd;

        public void InitializeSDK()
        {
            Debug.Log("穿山甲初始化：" + CsjSdk.Init(YFAdvID.csj_appid));
        }

        CsjAd Load(string posId)
        {
            // A failed load (null) is returned to the caller but not recorded in ads.
            CsjAd ad = CsjSdk.Load(posId);
            if (ad != null)
                ads.Add(ad);
            return ad;
        }

        void Show(CsjAd ad)
        {
            if (ad != null)
                ad.Show();
        }

        public void LoadSplashAd()
        {
            CsjAd ad = Load(YFAdvID.csj_splashPosId);
            if (ad != null)
            {
                // If loading fails, no callbacks are set and isSplashAdShow is left unchanged.
                ad.onShow = () => GetComponent<YFAdvMgr>().isSplashAdShow = true;
                ad.onClose = GetComponent<YFAdvMgr>().SplashAdOver;
                ad.Show();
            }
        }

        public void LoadExpressRewardAd()
        {
            rewardAd = Load(YFAdvID.csj_rewardVideoPosId);
        }

        //关闭后加载下一个
        public void ShowExpressRewardAd()
        {
            if (rewardAd == null)
            {
                Debug.Log("激励视频未加载");
                return;
            }
            CsjAd ad = rewardAd;
            // The field is cleared before showing, so a repeat call while this ad plays logs
            // 激励视频未加载 instead of reusing the ad; onClose then loads the next one into the field.
            rewardAd = null;
            ad.onReward = GetComponent<YFAdvMgr>().CallReward;
            ad.onClose = LoadExpressRewardAd;
            ad.Show();
        }

        public void LoadExpressFullScreenVideoAd()
        {
            Show(Load(YFAdvID.csj_fullScreenVideoPosId));
        }

        public void LoadExpressBannerAd()
        {
            Show(Load(YFAdvID.csj_bannerPosId));
        }

        public void LoadExpressFeedAd()
        {
            feedAd = Load(YFAdvID.csj_feedPosId);
        }

        public void ShowExpressFeedAd()
        {
            Show(feedAd);
        }

        public void DisposeAds()
        {
            ads.ForEach((ad) => ad.Dispose());
            ads.Clear();
            rewardAd = null;
            feedAd = null;
        }
    }
}
