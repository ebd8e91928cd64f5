// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET (System.Net.Http.HttpClient) started at construction on a
// background task, so the frame loop never blocks. The proxy is the HTTP_PROXY environment setting, read at each
// request (none when it is unset). Yielding a WWW waits until it is done.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile bool _isDone;
        private string _text = "";
        private string _error;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            Task.Run(() => Fetch(url, proxy));
        }

        private async Task Fetch(string url, string proxy)
        {
            try
            {
                HttpClientHandler handler = new HttpClientHandler();
                if (string.IsNullOrEmpty(proxy)) handler.UseProxy = false;
                else
                {
                    handler.Proxy = new WebProxy(proxy);
                    handler.UseProxy = true;
                }
                using (HttpClient client = new HttpClient(handler))
                {
                    client.Timeout = TimeSpan.FromSeconds(30);
                    using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                    {
                        string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode) _text = body;
                        else _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.GetBaseException().Message;
            }
            _isDone = true;
        }

        public bool isDone { get { return _isDone; } }

        public string text { get { return _isDone ? _text : ""; } }

        public string error { get { return _isDone ? _error : null; } }

        public override bool keepWaiting { get { return !_isDone; } }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }
}
