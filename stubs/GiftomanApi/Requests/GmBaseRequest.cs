// Replacement for the backend's client library GiftomanApi: the HTTP work shared by all requests.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using GiftomanApi.Interface;
using GiftomanApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GiftomanApi.Requests
{
    /// <summary>
    /// Sends one JSON request to the configured backend on a background thread and hands the
    /// result to the callback. Every request carries the POS key in the X-Pos-Key header.
    /// </summary>
    public abstract class GmBaseRequest
    {
        private const int TimeoutMs = 15000;

        private readonly object _sync = new object();
        private readonly string _method;
        private readonly string _path;
        private readonly string _body;
        private readonly Type _modelType;
        private bool _started;
        private bool _active;
        private bool _stopped;
        private HttpWebRequest _web;

        protected GmBaseRequest(string method, string path, object body, Type modelType)
        {
            _method = method;
            _path = path;
            _body = body == null ? null : JsonConvert.SerializeObject(body);
            _modelType = modelType;
        }

        protected static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>Starts the request; a request runs once.</summary>
        public void ExecuteAsync(GmRequestCallback callback)
        {
            lock (_sync)
            {
                if (_started) throw new InvalidOperationException("The request has already been started.");
                _started = true;
                if (_stopped) return;
                _active = true;
            }
            var thread = new Thread(() => Run(callback)) { IsBackground = true, Name = "GmRequest " + _path };
            thread.Start();
        }

        /// <summary>True from ExecuteAsync until the callback is called or the request is stopped.</summary>
        public bool IsActive()
        {
            lock (_sync) return _active;
        }

        /// <summary>Cancels the request; the callback is not called after this.</summary>
        public void Stop()
        {
            HttpWebRequest web;
            lock (_sync)
            {
                _stopped = true;
                _active = false;
                web = _web;
            }
            if (web != null)
            {
                try { web.Abort(); } catch (Exception) { }
            }
        }

        private void Run(GmRequestCallback callback)
        {
            var watch = Stopwatch.StartNew();
            GmError error = null;
            GmBaseModel model = null;
            try
            {
                model = Send();
                if (model == null) error = new GmError("Пустой ответ сервера");
            }
            catch (WebException ex)
            {
                error = new GmError(Describe(ex));
            }
            catch (JsonException ex)
            {
                error = new GmError("Неверный ответ сервера: " + ex.Message);
            }
            catch (Exception ex)
            {
                error = new GmError("Ошибка запроса: " + ex.Message);
            }
            watch.Stop();

            lock (_sync)
            {
                if (_stopped) return;
                _active = false;
                _web = null;
            }
            if (callback != null) callback(error, model, watch.Elapsed.TotalSeconds);
        }

        private GmBaseModel Send()
        {
            var baseUrl = GmClient.BaseUrl;
            if (string.IsNullOrEmpty(baseUrl)) throw new InvalidOperationException("адрес сервера не задан");
            Uri uri;
            if (!Uri.TryCreate(baseUrl + _path, UriKind.Absolute, out uri))
                throw new InvalidOperationException("неверный адрес сервера " + baseUrl);

            var web = (HttpWebRequest)WebRequest.Create(uri);
            web.Method = _method;
            web.Timeout = TimeoutMs;
            web.ReadWriteTimeout = TimeoutMs;
            web.Accept = "application/json";
            web.Headers["X-Pos-Key"] = GmClient.PosKey ?? "";
            if (uri.IsLoopback) web.Proxy = null;
            lock (_sync)
            {
                if (_stopped) return null;
                _web = web;
            }

            if (_body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(_body);
                web.ContentType = "application/json; charset=utf-8";
                web.ContentLength = bytes.Length;
                using (var stream = web.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }

            using (var response = (HttpWebResponse)web.GetResponse())
            {
                return (GmBaseModel)JsonConvert.DeserializeObject(ReadText(response), _modelType);
            }
        }

        private static string ReadText(WebResponse response)
        {
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Turns a transport or HTTP failure into a message for the screen.</summary>
        private static string Describe(WebException ex)
        {
            var http = ex.Response as HttpWebResponse;
            if (ex.Status == WebExceptionStatus.ProtocolError && http != null)
            {
                using (http)
                {
                    try
                    {
                        var message = (string)JObject.Parse(ReadText(http))["error"];
                        if (!string.IsNullOrEmpty(message)) return message;
                    }
                    catch (Exception)
                    {
                    }
                    return "Ошибка сервера: HTTP " + (int)http.StatusCode + " " + http.StatusDescription;
                }
            }
            if (ex.Status == WebExceptionStatus.Timeout)
                return "Сервер не ответил за " + TimeoutMs / 1000 + " с";
            return "Сервер недоступен: " + ex.Message;
        }
    }
}
