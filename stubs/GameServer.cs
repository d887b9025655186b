// 游戏服务器的替身：在本机应答广告ID请求，打印并记下每个请求
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

public class GameServer
{
    public string url;
    public ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

    public GameServer(string appId, string rewardId, string splashId)
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        byte[] ids = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new[] { appId, rewardId, splashId }));
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                string request = c.Request.Url.AbsolutePath + " " + new StreamReader(c.Request.InputStream).ReadToEnd();
                Console.WriteLine("server got " + request);
                requests.Enqueue(request);
                c.Response.Close(request == "/posid {}" ? ids : new byte[0], true);
            }
        });
    }
}
