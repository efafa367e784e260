// Stand-in for the vendor's licence server, which cannot be had here. It always refuses: every
// activation, deactivation, validation and registration comes back with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace LicenseServer
{
    /// <summary>
    /// Answers POSTs to /activate, /deactivate, /validate and /register with JSON built from the
    /// posted fields and a refusal; any other request gets 404.
    /// </summary>
    public sealed class LicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LicenseServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                Answer(context);
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            var answer = context.Request.HttpMethod == "POST" ? Refuse(context.Request) : null;
            if (answer == null)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
            response.ContentType = "application/json";
            response.Close(body, false);
        }

        private static Dictionary<string, object> Refuse(HttpListenerRequest request)
        {
            string posted;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                posted = reader.ReadToEnd();
            }
            var fields = HttpUtility.ParseQueryString(posted);
            var answer = new Dictionary<string, object>();
            switch (request.Url.AbsolutePath)
            {
                case "/activate":
                case "/deactivate":
                case "/validate":
                    answer["softwarekey"] = fields["softwarekey"];
                    answer["regnum"] = fields["regnum"];
                    answer["error"] = new Dictionary<string, string> { { "not_activated", "The license is not activated" } };
                    return answer;
                case "/register":
                    foreach (var key in fields.AllKeys)
                    {
                        if (key != null && key != "error" && key != "registered")
                        {
                            answer[key] = fields[key];
                        }
                    }
                    answer["registered"] = false;
                    answer["error"] = new Dictionary<string, string> { { "not_registered", "The registration was refused" } };
                    return answer;
                default:
                    return null;
            }
        }
    }
}
