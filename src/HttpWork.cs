/*
 * Posts JSON to the game server at url from Unity coroutines. Each public method starts Send with
 * a path and a payload. Send polls the HttpClient task once per frame, so the text handler and
 * callBack run on whatever thread steps the coroutines. GetPosId also parses the reply into three
 * IDs, stores them in YFAdvID and saves them in PlayerPrefs.
 */
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using ELBERA.ADV;
using Newtonsoft.Json;
using UnityEngine;

namespace YFFrame
{
    //与游戏服务器通信
    public class HttpWork : UnitySingleton<HttpWork>
    {
        //服务器地址
        public static string url = "http://127.0.0.1:8080/";
        static HttpClient client = new HttpClient();

        //获取穿山甲广告ID并保存
        public void GetPosId(System.Action<bool> callBack)
        {
            StartCoroutine(Send("posid", new { }, (text) =>
            {
                // The reply must be a JSON array of at least three strings, in the order app,
                // reward, splash; a shorter array throws here, and callBack is then not called.
                string[] ids = JsonConvert.DeserializeObject<string[]>(text);
                YFAdvID.csj_appid = ids[0];
                YFAdvID.csj_rewardVideoPosId = ids[1];
                YFAdvID.csj_splashPosId = ids[2];
                PlayerPrefs.SetString("CSJ_AppId", ids[0]);
                PlayerPrefs.SetString("CSJ_RewardId", ids[1]);
                PlayerPrefs.SetString("CSJ_SplashId", ids[2]);
                PlayerPrefs.Save();
            }, callBack));
        }

        public void AddAdvertToServer(string advId, string advName, string advType, System.Action<bool> callBack)
        {
            StartCoroutine(Send("advert", new { advId, advName, advType }, null, callBack));
        }

        public void CloseAdvertToServer(System.Action<bool> callBack)
        {
            StartCoroutine(Send("closeAdvert", new { }, null, callBack));
        }

        //POST JSON，请求结束后在主线程回调
        IEnumerator Send(string path, object data, System.Action<string> onText, System.Action<bool> callBack)
        {
            Task<HttpResponseMessage> request = client.PostAsync(url + path, new StringContent(JsonConvert.SerializeObject(data)));
            while (!request.IsCompleted)
                yield return null;
            // An unreachable server faults the task, and a non-2xx status also counts as failure.
            // Result is read only after the task ran to completion.
            bool isSuccess = request.Status == TaskStatus.RanToCompletion && request.Result.IsSuccessStatusCode;
            if (isSuccess && onText != null)
                onText(request.Result.Content.ReadAsStringAsync().Result);
            if (callBack != null)
                callBack(isSuccess);
        }
    }
}
