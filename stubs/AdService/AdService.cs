// Stand-in for the ad service that Gdpr asks whether consent is needed. It cannot place its
// caller, so it answers each GET with {"is_request_in_eea_or_unknown":true}, or with false where
// its second argument is false. It listens on 127.0.0.1 at the port given as its first argument;
// a run reaches it through http_proxy=http://127.0.0.1:PORT.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class AdService
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        string answer = args.Length > 1 && args[1] == "false" ? "false" : "true";
        string body = "{\"is_request_in_eea_or_unknown\":" + answer + "}";
        while (true)
        {
            using TcpClient client = listener.AcceptTcpClient();
            using NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream);
            bool get = reader.ReadLine()?.StartsWith("GET ") == true;
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string reply = get ? "200 OK\r\nContent-Type: application/json" : "405 Method Not Allowed";
            string content = get ? body : "";
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {reply}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n{content}"));
        }
    }
}
