// Replacement for the backend's client library GiftomanApi: where the requests go.
using System;

namespace GiftomanApi
{
    /// <summary>Holds the backend address and the POS key that every request uses.</summary>
    public static class GmClient
    {
        private static readonly object Sync = new object();
        private static string _baseUrl;
        private static string _posKey;

        /// <summary>Sets the backend address (e.g. "http://127.0.0.1:8765/api/") and the POS key.</summary>
        public static void Configure(string baseUrl, string posKey)
        {
            lock (Sync)
            {
                _baseUrl = string.IsNullOrEmpty(baseUrl) || baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
                _posKey = posKey;
            }
        }

        internal static string BaseUrl
        {
            get { lock (Sync) return _baseUrl; }
        }

        internal static string PosKey
        {
            get { lock (Sync) return _posKey; }
        }
    }
}
