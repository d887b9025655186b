/*
 * Runs the ad flow the way the start program does. Each test gets a new GameServer answering app1,
 * rew1, spl1, points HttpWork at it, deletes saved PlayerPrefs and captures console output. Until
 * steps frames of 0.1 s until a condition holds and fails after 20 real seconds. Tests assert on
 * recorded requests and on the printed output.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ELBERA.ADV;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using YFFrame;

// 像启动程序那样挂上组件、按帧推进
public class AdvTests
{
    GameServer server = new GameServer("app1", "rew1", "spl1");
    StringWriter output = new StringWriter();
    int splashOver, rewards;

    public AdvTests()
    {
        if (Directory.Exists("PlayerPrefs"))
            Directory.Delete("PlayerPrefs", true);
        HttpWork.url = server.url;
        // Synchronized, because the server's listener task also writes to the console from another
        // thread.
        Console.SetOut(TextWriter.Synchronized(output));
    }

    YFAdvMgr StartGame()
    {
        return Program.StartGame(() => splashOver++, () => rewards++);
    }

    YFAdvMgr Ready()
    {
        YFAdvMgr mgr = StartGame();
        // Waits for isSplashAdShow, which Example sets from the splash ad's onShow.
        Until(() => mgr.isSplashAdShow);
        return mgr;
    }

    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(20);
        while (!done())
        {
            Assert.True(DateTime.Now < end);
            MonoBehaviour.Step(0.1f);
            Thread.Sleep(5);
        }
    }

    static string Report(string advId, string advName, string advType)
    {
        return "/advert " + JsonConvert.SerializeObject(new { advId, advName, advType });
    }

    [Fact]
    public void FirstStartFetchesAndStoresIdsAndTheNextUsesThem()
    {
        Ready();
        Ready();
        // The second start must send no /posid request, so it has to use the IDs the first one
        // saved.
        Assert.Equal(new[] { "/posid {}" }, server.requests);
    }

    [Fact]
    public void ServerDownShowsNoAdAndSendsNoReport()
    {
        // Nothing normally listens on loopback port 1, so the request fails and the test waits for
        // False in the output.
        HttpWork.url = "http://127.0.0.1:1/";
        YFAdvMgr mgr = StartGame();
        Until(() => output.ToString().Contains("False"));
        mgr.ShowExpressRewardAd();
        Assert.EndsWith("False\nShowExpressRewardAd\n", output.ToString());
    }

    [Fact]
    public void SplashOrLogoTimeoutEndsTheSplashOnce()
    {
        PlayerPrefs.SetString("CSJ_AppId", "a");
        PlayerPrefs.SetString("CSJ_SplashId", "s");
        Ready();
        MonoBehaviour.Step(6);
        Assert.Equal(1, splashOver);

        // With an empty stored splash ID, the test expects exactly one more splash ending and no
        // splash shown.
        PlayerPrefs.SetString("CSJ_SplashId", "");
        YFAdvMgr mgr = StartGame();
        Until(() => splashOver == 2);
        MonoBehaviour.Step(6);
        Assert.Equal(2, splashOver);
        Assert.False(mgr.isSplashAdShow);
    }

    [Fact]
    public void RewardedVideoReportsRewardsAndPreloadsTheNext()
    {
        YFAdvMgr mgr = Ready();
        mgr.ShowExpressRewardAd();
        Until(() => rewards == 1);
        mgr.ShowExpressRewardAd();
        Until(() => rewards == 2);
        Assert.Equal(2, server.requests.Count(r => r == Report("rew1", "穿山甲", "激励")));
    }

    [Fact]
    public void NativeSideRewardsAndReports()
    {
        YFAdvMgr mgr = StartGame();
        mgr.CallReward("1");
        Assert.Equal(1, rewards);
        // Together these calls must yield the Baidu, Kuaishou and empty-ID reports below. Until
        // checks that each is present, not their order.
        mgr.AddFullAdToServer("x,3");
        mgr.AddFullAdToServer("x,5");
        mgr.AddFullAdToServer("x,9");
        mgr.CloseAdToServer();
        string[] reports = { Report("7000001", "百度", "插屏"), Report("5000001", "快手", "插屏"), Report("", "", "插屏"), "/closeAdvert {}" };
        Until(() => reports.All(server.requests.Contains));
    }

    [Fact]
    public void BannerFullScreenFeedAndClear()
    {
        YFAdvMgr mgr = Ready();
        // (AdvManufacturer)3 has no enum name and must add no output line after the last "hidden".
        mgr.LoadExpressBannerAd((AdvManufacturer)3);
        mgr.LoadExpressBannerAd(AdvManufacturer.ChuanShanJia);
        mgr.LoadExpressFullScreenVideoAd();
        mgr.LoadExpressFullScreenVideoAdAgain();
        mgr.LoadExpressFeedAd();
        mgr.ShowExpressFeedAd();
        mgr.ClearAd();
        // After ClearAd this prints nothing. The dispose lines must list the ads in load order,
        // including the splash and the preloaded reward ad.
        mgr.ShowExpressFeedAd();
        Assert.EndsWith("hidden\nshow 945000002\nshow 945000001\nAndroid LoadBaiDuIntersititialAdAgain 7000001\nshow 945000003\ndispose spl1\ndispose rew1\ndispose 945000002\ndispose 945000001\ndispose 945000003\n", output.ToString());
    }
}
