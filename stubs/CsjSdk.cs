// 穿山甲广告 SDK 的替身：展示只打印广告位，并立刻回报展示、奖励、关闭
using System;

public static class CsjSdk
{
    static bool inited;

    public static bool Init(string appId)
    {
        return inited = !string.IsNullOrEmpty(appId);
    }

    public static CsjAd Load(string posId)
    {
        if (inited && !string.IsNullOrEmpty(posId))
            return new CsjAd { posId = posId };
        Console.WriteLine("load failed " + posId);
        return null;
    }
}

public class CsjAd
{
    public string posId;
    public Action onShow, onReward, onClose;

    public void Show()
    {
        Console.WriteLine("show " + posId);
        foreach (Action a in new[] { onShow, onReward, onClose })
            if (a != null)
                a();
    }

    public void Dispose()
    {
        Console.WriteLine("dispose " + posId);
    }
}
