// 启动程序：做 Unity 的那一份
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ELBERA.ADV;
using ELBERA.ADV.ChangShangJia;
using UnityEngine;
using YFFrame;

public class Program
{
    static void Main(string[] args)
    {
        // Needs three arguments (app, reward and splash IDs); with fewer it throws before the game
        // starts.
        HttpWork.url = new GameServer(args[0], args[1], args[2]).url;
        YFAdvMgr mgr = StartGame(() => Console.WriteLine("开屏结束"), () => Console.WriteLine("获得奖励"));
        Task<string> line = Task.Run(() => Console.ReadLine());
        // Reading on a task keeps frames advancing while the program waits for input. The loop
        // ends when ReadLine returns null at end of input.
        while (!line.IsCompleted || line.Result != null)
        {
            if (line.IsCompleted)
            {
                Call(mgr, line.Result.Split(' ', 2));
                line = Task.Run(() => Console.ReadLine());
            }
            Thread.Sleep(20);
            MonoBehaviour.Step(0.02f);
        }
    }

    public static YFAdvMgr StartGame(Action splashOver, Action reward)
    {
        GameObject go = new GameObject("YFAdvMgr");
        go.AddComponent<Example>();
        YFAdvMgr mgr = go.AddComponent<YFAdvMgr>();
        mgr.AwakeLogo = new GameObject("AwakeLogo");
        mgr.AddSplashOverCallBack(splashOver);
        mgr.AddRewardCloseCallBack(reward);
        return mgr;
    }

    static void Call(YFAdvMgr mgr, string[] words)
    {
        try
        {
            // Picks the public YFAdvMgr method with this name that has the fewest parameters able
            // to take the given arguments. For example, "LoadExpressBannerAd ChuanShanJia" needs
            // at least one parameter.
            MethodInfo m = typeof(YFAdvMgr).GetMethods().OrderBy(x => x.GetParameters().Length).First(x => x.Name == words[0] && x.GetParameters().Length >= words.Length - 1);
            // The split yields at most one argument. It goes to the first parameter, parsed by
            // name for enums. Later parameters get Type.Missing, so their defaults apply.
            m.Invoke(mgr, m.GetParameters().Select(p => p.Position < words.Length - 1 ? (p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[1]) : words[1]) : Type.Missing).ToArray());
        }
        catch (Exception e)
        {
            // Invoke wraps exceptions thrown by the method, so the inner message is printed.
            Console.WriteLine("调用失败：" + (e.InnerException ?? e).Message);
        }
    }
}
