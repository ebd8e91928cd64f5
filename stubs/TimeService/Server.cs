// Stand-in for the internet time service that GameManager asks (http://www.timeapi.org/utc/now): a small HTTP
// server on 127.0.0.1 that answers any GET with this machine's current UTC time in ISO 8601 ("2026-12-14T03:50:00Z").
// It takes proxy-style requests ("GET http://www.timeapi.org/utc/now HTTP/1.1"), so the game reaches it through
// HTTP_PROXY=http://127.0.0.1:PORT with its own address unchanged.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TimeService
{
    public static class Server
    {
        private static readonly object _lock = new object();
        private static TcpListener _listener;
        private static int _port;

        // Starts listening on 127.0.0.1 (port 0: any free port) and returns the bound port.
        // While it runs, another Start returns the running server's port.
        public static int Start(int port = 0)
        {
            lock (_lock)
            {
                if (_listener != null) return _port;
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                _listener = listener;
                _port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Task.Run(() => AcceptLoop(listener));
                return _port;
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                if (_listener == null) return;
                _listener.Stop();
                _listener = null;
                _port = 0;
            }
        }

        // The answer's body: the current UTC time, which DateTime.TryParse reads.
        public static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        private static async Task AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // stopped
                _ = Task.Run(() => Answer(client));
            }
        }

        private static void Answer(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 5000;
                    string head = ReadHead(stream);
                    string[] requestLine = head.Split("\r\n")[0].Split(' ');
                    string status = "200 OK";
                    string body = Now();
                    if (requestLine[0] != "GET")
                    {
                        status = "405 Method Not Allowed";
                        body = "GET only";
                    }
                    byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
                    string header = "HTTP/1.1 " + status + "\r\n"
                        + "Content-Type: text/plain; charset=us-ascii\r\n"
                        + "Content-Length: " + bodyBytes.Length + "\r\n"
                        + "Connection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(header));
                    stream.Write(bodyBytes);
                }
            }
            catch (Exception) { } // the client went away or sent nothing
        }

        // Reads the request line and headers, up to the blank line.
        private static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            int b;
            while (head.Length < 16384 && (b = stream.ReadByte()) >= 0)
            {
                head.Append((char)b);
                if (head.Length >= 4 && head[head.Length - 1] == '\n' && head.ToString(head.Length - 4, 4) == "\r\n\r\n") break;
            }
            return head.ToString();
        }
    }
}
