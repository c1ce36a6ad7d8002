using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using VelsaRo.Core.Common.Configuration;

namespace VelsaRo.Core.Common.Plugin
{
    /// <summary>
    /// Requests to the monitoring server. Each carries the POS id, the Unix time and the signature
    /// HMAC-SHA256(secret, posid + time) in lowercase hex. The reply is one word. Network and HTTP
    /// errors are thrown to the caller.
    /// </summary>
    public static class MonitorWwwRequestHelper
    {
        private const int TimeoutMilliseconds = 15000;

        /// <summary>
        /// Asks for technical support: OK, STILLTIME (asked less than 5 minutes ago), or NOPOSID,
        /// NOSIGNATURE, NOSECRET, INVALIDSIG for a rejected request.
        /// </summary>
        public static string RequestForHelp()
        {
            return Request("help");
        }

        /// <summary>
        /// Takes the oldest command queued for this POS, e.g. REFRESH, or "N" when there is none.
        /// </summary>
        public static string RequestCommand()
        {
            return Request("command");
        }

        private static string Request(string action)
        {
            string posId = Config.PosId;
            string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
            string url = Config.MonitoringUrl + action
                         + "?posid=" + Uri.EscapeDataString(posId)
                         + "&time=" + time
                         + "&sig=" + Sign(posId + time, Config.MonitoringSecret);

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Timeout = TimeoutMilliseconds;
            request.ReadWriteTimeout = TimeoutMilliseconds;

            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd().Trim();
            }
        }

        private static string Sign(string data, string secret)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                return sb.ToString();
            }
        }
    }
}
