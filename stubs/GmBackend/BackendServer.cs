// Stand-in for the sales backend and the monitoring server: api under {prefix}api/, monitoring
// under {prefix}monitor/, every reply computed from the data file and the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GmBackend
{
    public class BackendServer
    {
        private static readonly TimeSpan HelpInterval = TimeSpan.FromMinutes(5);

        private readonly object _sync = new object();
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _basePath;
        private readonly string _posKey;
        private readonly JObject _posProfile;
        private readonly JObject _kpi;
        private readonly JArray _sellers;
        private readonly JArray _tradePoints;
        private readonly List<Person> _staff = new List<Person>();
        private readonly Dictionary<string, string> _secrets = new Dictionary<string, string>();
        private readonly Dictionary<string, DateTime> _lastHelp = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, Queue<string>> _commands = new Dictionary<string, Queue<string>>();
        private readonly Random _random = new Random();
        private Thread _thread;

        /// <summary>prefix such as "http://127.0.0.1:8765/"; dataPath: the JSON data file.</summary>
        public BackendServer(string prefix, string dataPath)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _basePath = new Uri(Prefix).AbsolutePath;
            var data = JObject.Parse(File.ReadAllText(dataPath, Encoding.UTF8));
            _posKey = (string)data["posKey"];
            _posProfile = (JObject)data["posProfile"];
            _kpi = (JObject)data["kpi"];
            _sellers = (JArray)data["sellers"];
            _tradePoints = (JArray)data["tradePoints"];
            var now = DateTime.Now;
            foreach (var p in data["staff"])
            {
                var session = p["session"] as JObject;
                _staff.Add(new Person
                {
                    Uid = (string)p["uid"], Login = (string)p["login"], Name = (string)p["name"],
                    Phone = (string)p["phone"] ?? "", Pin = (string)p["pin"],
                    Status = session == null ? 0 : (int)session["status"],
                    StartTime = session == null ? DateTime.MinValue : now.AddHours(-(double)session["hoursAgo"])
                });
            }
            foreach (var m in data["monitoring"])
                _secrets[(string)m["posId"]] = (string)m["secret"];
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "GmBackend" };
            _thread.Start();
        }

        public void Stop()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
            if (_thread != null) _thread.Join(2000);
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var route = path.StartsWith(_basePath) ? path.Substring(_basePath.Length).Trim('/') : path;
            int status = 200;
            string text, type = "application/json; charset=utf-8";
            try
            {
                if (route.StartsWith("monitor/"))
                {
                    type = "text/plain; charset=utf-8";
                    lock (_sync) text = Monitor(route.Substring(8), request);
                }
                else if (route.StartsWith("api/"))
                {
                    if (request.Headers["X-Pos-Key"] != _posKey) throw new ApiError(401, "Неверный ключ POS-терминала");
                    JToken result;
                    lock (_sync) result = Api(request.HttpMethod + " " + route.Substring(4), request);
                    text = result.ToString(Formatting.None);
                }
                else throw new ApiError(404, "Неизвестный адрес: " + path);
            }
            catch (ApiError ex)
            {
                status = ex.Status;
                text = new JObject { ["error"] = ex.Message }.ToString(Formatting.None);
            }
            catch (Exception ex)
            {
                status = 500;
                text = new JObject { ["error"] = "Ошибка сервера: " + ex.Message }.ToString(Formatting.None);
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        private JToken Api(string call, HttpListenerRequest request)
        {
            var query = request.QueryString;
            switch (call)
            {
                case "GET pos/profile":
                    return _posProfile;
                case "GET sales/profile":
                    return new JObject { ["tradePointId"] = CheckTradePoint(query["tradePointId"]) };
                case "GET sales/reports":
                    CheckTradePoint(query["tradePointId"]);
                    return new JObject { ["data"] = new JObject { ["basic"] = Report(query) } };
                case "GET personal/shifts":
                    return new JObject { ["personal"] = new JArray(_staff.Select(p => p.ToJson())) };
                case "POST personal/pin":
                    return NewPin(FindPerson(ReadBody(request)));
                case "POST personal/account":
                    return SetPhone(ReadBody(request));
                case "POST personal/session/start":
                    return Session(ReadBody(request), true);
                case "POST personal/session/stop":
                    return Session(ReadBody(request), false);
                default:
                    throw new ApiError(404, "Неизвестный запрос: " + call);
            }
        }

        /// <summary>"-1" stands for all trade points.</summary>
        private string CheckTradePoint(string id)
        {
            if (id == "-1" || _tradePoints.Any(t => (string)t["id"] == id)) return id;
            throw new ApiError(404, "Неизвестная торговая точка: " + id);
        }

        private JObject Report(NameValueCollection query)
        {
            switch (query["report"])
            {
                case "kpi":
                    // A rule's cpaFact the backend could not count is the string "NaN" in the data
                    // and on the wire; the client reads it as double.NaN.
                    return new JObject { ["kpi"] = _kpi };
                case "sellers":
                    return new JObject { ["sellers"] = new JObject { ["sellers"] = _sellers } };
                case "tradepoints":
                    return new JObject { ["tradePoints"] = new JObject { ["tradePoints"] = Rating(query) } };
                default:
                    throw new ApiError(400, "Неизвестный отчёт: " + query["report"]);
            }
        }

        /// <summary>
        /// Daily: sales from the date of "from" to the date of "to"; Monthly: the whole month of
        /// "from". Without parameters: today. Ranked by sum, best first.
        /// </summary>
        private JArray Rating(NameValueCollection query)
        {
            var today = DateTime.Today;
            var from = ParseDate(query["from"], today);
            var to = ParseDate(query["to"], from);
            var period = query["period"] ?? "Daily";
            if (period == "Monthly")
            {
                from = new DateTime(from.Year, from.Month, 1);
                to = from.AddMonths(1).AddDays(-1);
            }
            else if (period != "Daily") throw new ApiError(400, "Неизвестный период: " + period);
            if (to < from) throw new ApiError(400, "Начало периода позже его конца");

            var sums = _tradePoints.Select(t => new
            {
                Name = (string)t["name"],
                Sum = Math.Round(t["sales"].Where(s => { var date = SaleDate(s, today); return date >= from && date <= to; })
                    .Sum(s => (double)s["sum"]), 2)
            }).OrderByDescending(t => t.Sum).ThenBy(t => t.Name, StringComparer.Ordinal);
            return new JArray(sums.Select((t, i) => new JObject { ["place"] = i + 1, ["name"] = t.Name, ["sum"] = t.Sum }));
        }

        /// <summary>A sale is dated {"daysAgo": n} or {"monthsAgo": m, "day": d}, relative to today.</summary>
        private static DateTime SaleDate(JToken sale, DateTime today)
        {
            if (sale["daysAgo"] != null) return today.AddDays(-(int)sale["daysAgo"]);
            var month = new DateTime(today.Year, today.Month, 1).AddMonths(-(int)sale["monthsAgo"]);
            return month.AddDays(Math.Min((int)sale["day"], DateTime.DaysInMonth(month.Year, month.Month)) - 1);
        }

        private static DateTime ParseDate(string text, DateTime fallback)
        {
            if (string.IsNullOrEmpty(text)) return fallback;
            DateTime date;
            if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                throw new ApiError(400, "Неверная дата: " + text);
            return date;
        }

        private static string ReadText(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) return reader.ReadToEnd();
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            try { return JObject.Parse(ReadText(request)); }
            catch (JsonException) { throw new ApiError(400, "Неверный запрос: ожидается JSON"); }
        }

        private Person FindPerson(JObject body)
        {
            var uid = (string)body["uid"];
            var person = _staff.FirstOrDefault(p => p.Uid == uid);
            if (person == null) throw new ApiError(404, "Сотрудник не найден: " + uid);
            return person;
        }

        /// <summary>Makes a new 4-digit PIN and prints it in place of the SMS.</summary>
        private JToken NewPin(Person person)
        {
            if (person.Phone == "") throw new ApiError(400, "Сотрудник не активирован: нет номера телефона");
            string pin;
            do pin = _random.Next(10000).ToString("D4"); while (pin == person.Pin);
            person.Pin = pin;
            Console.WriteLine("SMS на {0} ({1}): PIN-код {2}", person.Phone, person.Name, pin);
            return new JObject { ["ok"] = true };
        }

        private JToken SetPhone(JObject body)
        {
            var person = FindPerson(body);
            var phone = (string)body["phone"] ?? "";
            if ((phone.Length != 10 && phone.Length != 11) || !phone.All(c => c >= '0' && c <= '9'))
                throw new ApiError(400, "Номер телефона должен состоять из 10 или 11 цифр");
            person.Phone = phone;
            return new JObject { ["ok"] = true };
        }

        private JToken Session(JObject body, bool start)
        {
            var person = FindPerson(body);
            if ((string)body["pin"] != person.Pin) throw new ApiError(403, "Неверный PIN-код");
            var open = person.Status == 1 || person.Status == 2;
            if (start)
            {
                if (person.Phone == "") throw new ApiError(400, "Сотрудник не активирован: нет номера телефона");
                if (open) throw new ApiError(409, "Смена уже открыта");
                person.Status = 1;
                person.StartTime = DateTime.Now;
            }
            else
            {
                if (!open) throw new ApiError(409, "Смена не открыта");
                person.Status = 3;
            }
            return new JObject { ["ok"] = true };
        }

        /// <summary>GET help / command (signed), POST command (queues the body's word).</summary>
        private string Monitor(string route, HttpListenerRequest request)
        {
            var query = request.QueryString;
            var posId = query["posid"];
            if (string.IsNullOrEmpty(posId) || !_secrets.ContainsKey(posId)) return "NOPOSID";
            if (route == "command" && request.HttpMethod == "POST")
            {
                var word = ReadText(request).Trim();
                if (word == "") return "NOCOMMAND";
                if (!_commands.ContainsKey(posId)) _commands[posId] = new Queue<string>();
                _commands[posId].Enqueue(word);
                return "OK";
            }
            if (route != "help" && route != "command") throw new ApiError(404, "Неизвестный адрес мониторинга: " + route);

            var time = query["time"];
            var sig = query["sig"];
            if (string.IsNullOrEmpty(time) || string.IsNullOrEmpty(sig)) return "NOSIGNATURE";
            var secret = _secrets[posId];
            if (string.IsNullOrEmpty(secret)) return "NOSECRET";
            if (!string.Equals(Sign(secret, posId + time), sig, StringComparison.OrdinalIgnoreCase)) return "INVALIDSIG";

            if (route == "help")
            {
                DateTime last;
                var now = DateTime.UtcNow;
                if (_lastHelp.TryGetValue(posId, out last) && now - last < HelpInterval) return "STILLTIME";
                _lastHelp[posId] = now;
                return "OK";
            }
            Queue<string> queue;
            return _commands.TryGetValue(posId, out queue) && queue.Count > 0 ? queue.Dequeue() : "N";
        }

        /// <summary>Lowercase hex of HMACSHA256(UTF8(secret), UTF8(data)).</summary>
        public static string Sign(string secret, string data)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)).Select(b => b.ToString("x2")));
            }
        }

        private class Person
        {
            public string Uid, Login, Name, Phone, Pin;
            /// <summary>0 = never had a session; else 1 active, 2 expired, 3 finished.</summary>
            public int Status;
            public DateTime StartTime;

            public JObject ToJson()
            {
                return new JObject
                {
                    ["uid"] = Uid, ["login"] = Login, ["name"] = Name, ["phone"] = Phone,
                    ["session"] = Status == 0 ? null : new JObject { ["status"] = Status, ["startTime"] = StartTime }
                };
            }
        }

        private class ApiError : Exception
        {
            public ApiError(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; private set; }
        }
    }
}
