// Stand-in for the house-ad server: a small HTTP proxy on loopback that answers for ads.example.
// md.request.php gives "ad-vg-<click url>-vg-<image url>", the image URL a blank placeholder PNG,
// and the click URL with "&givelink=1" the link to open. Start points HttpClient at it.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AdsServer
{
    const string placeholderPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

    public static void Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() =>
        {
            while (true)
                Serve(listener.AcceptTcpClient());
        }) { IsBackground = true }.Start();
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            var url = new Uri(reader.ReadLine().Split(' ')[1]);
            while (reader.ReadLine() != "") { }
            byte[] body = Answer(url);
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }

    static byte[] Answer(Uri url)
    {
        string query = url.Query.TrimStart('?');
        if (url.AbsolutePath == "/md.request.php")
            return Encoding.UTF8.GetBytes("ad-vg-http://ads.example/click?" + query.Split('&')[0] + "-vg-http://ads.example/banner.png");
        if (url.AbsolutePath == "/banner.png")
            return Convert.FromBase64String(placeholderPng);
        if (url.AbsolutePath == "/click" && query.Contains("givelink=1"))
            return Encoding.UTF8.GetBytes("https://play.example/store/apps/details?id=com.example.advertised&" + query.Split('&')[0]);
        return new byte[0];
    }
}
