// Stand-in for the ad CDN and the net-check server: a small web host on 127.0.0.1 that the programs
// reach as their HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the code's URLs stay as they are.
// It answers GET http://HOST/PATH from ROOT/HOST/PATH (a path ending in / from its index.html);
// X.unity3d that is not there is answered with a bundle zipped from X.txt or X.png beside it, and
// anything else missing with 404 Not Found.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AdsServer
{
    readonly TcpListener m_cListener;

    public string Root;
    public readonly List<string> Requests = new List<string>();

    public int Port { get { return ((IPEndPoint)m_cListener.LocalEndpoint).Port; } }

    // Port 0 takes a free one.
    public AdsServer(string strRoot, int iPort)
    {
        Root = strRoot;
        m_cListener = new TcpListener(IPAddress.Loopback, iPort);
        m_cListener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient cClient = await m_cListener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(cClient));
            }
        });
    }

    void Answer(TcpClient cClient)
    {
        using (cClient)
        using (NetworkStream s = cClient.GetStream())
        {
            StreamReader cReader = new StreamReader(s, Encoding.ASCII);
            string[] pRequest = (cReader.ReadLine() ?? "").Split(' ');
            string strHost = "", strLine;
            while (!string.IsNullOrEmpty(strLine = cReader.ReadLine()))
            {
                if (strLine.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                {
                    strHost = strLine.Substring(5).Trim();
                }
            }
            if (pRequest.Length < 2)
            {
                return;
            }
            Uri cUrl = new Uri(pRequest[1].StartsWith("http://") ? pRequest[1] : "http://" + strHost + pRequest[1]);
            byte[] pBody = Find(cUrl);
            string strStatus = pBody == null ? "404 Not Found" : "200 OK";
            lock (Requests)
            {
                Requests.Add(cUrl.AbsoluteUri + " " + strStatus);
            }
            Console.WriteLine("AdsServer: GET " + cUrl.AbsoluteUri + " " + strStatus);
            pBody = pBody ?? Encoding.ASCII.GetBytes(strStatus);
            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + strStatus + "\r\nContent-Length: " + pBody.Length + "\r\nConnection: close\r\n\r\n"));
            s.Write(pBody);
        }
    }

    byte[] Find(Uri cUrl)
    {
        string strPath = Path.Combine(Root, cUrl.Host, Uri.UnescapeDataString(cUrl.AbsolutePath.TrimStart('/')));
        if (cUrl.AbsolutePath.EndsWith("/"))
        {
            strPath = Path.Combine(strPath, "index.html");
        }
        if (File.Exists(strPath))
        {
            return File.ReadAllBytes(strPath);
        }
        if (!strPath.EndsWith(".unity3d"))
        {
            return null;
        }
        foreach (string strExt in new[] { ".txt", ".png" })
        {
            string strSource = Path.ChangeExtension(strPath, strExt);
            if (File.Exists(strSource))
            {
                MemoryStream cZip = new MemoryStream();
                using (ZipArchive cArchive = new ZipArchive(cZip, ZipArchiveMode.Create, true))
                {
                    cArchive.CreateEntryFromFile(strSource, Path.GetFileName(strSource));
                }
                return cZip.ToArray();
            }
        }
        return null;
    }

    // AdsServer PORT ROOT
    static void Main(string[] args)
    {
        AdsServer cServer = new AdsServer(args[1], int.Parse(args[0]));
        Console.WriteLine("AdsServer on 127.0.0.1:" + cServer.Port + " serving " + Path.GetFullPath(args[1]));
        Thread.Sleep(Timeout.Infinite);
    }
}
