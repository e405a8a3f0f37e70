// Stand-in for the host program of File2Png's thumbnail client: listens on 127.0.0.1:<port>, takes {"type":"link"}, sends getThumb requests and prints the replies (NUL-framed JSON).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace File2PngHost
{
    public static class Program
    {
        /// <summary>
        /// File2PngHost.exe port w h file img [file img ...]: one request per file/img pair, sign 1, 2, ...
        /// Prints "sign state" per reply; exit 0 when every request got its reply, 1 otherwise.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 5 || (args.Length - 3) % 2 != 0)
            {
                Console.WriteLine("usage: File2PngHost.exe port w h file img [file img ...]");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            using (Socket client = listener.AcceptSocket())
            {
                listener.Stop();
                Reader reader = new Reader(client);
                JObject link = JObject.Parse(reader.Next());
                if (link["type"].Value<string>() != "link")
                    return 1;
                Console.WriteLine("client linked");
                int count = 0;
                for (int i = 3; i < args.Length; i += 2)
                {
                    JObject request = new JObject();
                    request.Add("type", "getThumb");
                    request.Add("file", args[i]);
                    request.Add("img", args[i + 1]);
                    request.Add("sign", (long)++count);
                    request.Add("w", int.Parse(args[1]));
                    request.Add("h", int.Parse(args[2]));
                    Send(client, request.ToString(Newtonsoft.Json.Formatting.None));
                }
                for (int i = 0; i < count; i++)
                {
                    string message = reader.Next();
                    if (message == null)
                        return 1;
                    JObject reply = JObject.Parse(message);
                    Console.WriteLine("{0} {1}", reply["sign"].Value<long>(), reply["state"].Value<bool>());
                }
            }
            return 0;
        }

        /// <summary>
        /// One message: UTF-8 JSON and a NUL byte.
        /// </summary>
        public static void Send(Socket socket, string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[body.Length + 1];
            body.CopyTo(frame, 0);
            socket.Send(frame);
        }

        /// <summary>
        /// Splits the received bytes at each NUL; Next returns null when the peer closes.
        /// </summary>
        public class Reader
        {
            private readonly Socket socket;
            private readonly List<byte> pending = new List<byte>();

            public Reader(Socket socket)
            {
                this.socket = socket;
            }

            public string Next()
            {
                byte[] buffer = new byte[1024];
                while (true)
                {
                    int end = this.pending.IndexOf(0);
                    if (end >= 0)
                    {
                        string message = Encoding.UTF8.GetString(this.pending.GetRange(0, end).ToArray());
                        this.pending.RemoveRange(0, end + 1);
                        return message;
                    }
                    int n = this.socket.Receive(buffer);
                    if (n <= 0)
                        return null;
                    for (int i = 0; i < n; i++)
                        this.pending.Add(buffer[i]);
                }
            }
        }
    }
}
