using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace VelsaRo.Core.Common.Configuration
{
    /// <summary>
    /// Settings read once from config.json beside the program. JSON names are camelCase and
    /// enums are written as names. Without the file every setting keeps its default.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Settings for reading config.json and the mode sections laid over Gui; collections are
        /// replaced, not appended to.
        /// </summary>
        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        static Config()
        {
            Gui = new GuiDataModel();
            Modes = new Dictionary<string, JObject>();

            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.json");
            if (!File.Exists(path))
            {
                Log.Error("Config", "No config file: " + path);
                return;
            }

            JObject root = JObject.Parse(File.ReadAllText(path));
            JsonSerializer serializer = JsonSerializer.Create(JsonSettings);

            Gui = root["gui"]?.ToObject<GuiDataModel>(serializer) ?? Gui;
            BackendUrl = (string)root["backendUrl"];
            PosKey = (string)root["posKey"];
            MonitoringUrl = (string)root["monitoringUrl"];
            PosId = (string)root["posId"];
            MonitoringSecret = (string)root["monitoringSecret"];
            PollSeconds = (int?)root["pollSeconds"] ?? 0;
            Modes = root["modes"]?.ToObject<Dictionary<string, JObject>>(serializer) ?? Modes;
        }

        public static GuiDataModel Gui { get; set; }

        /// <summary>
        /// Base address of the sales backend's API, ending with a slash.
        /// </summary>
        public static string BackendUrl { get; set; }

        public static string PosKey { get; set; }

        /// <summary>
        /// Base address of the monitoring server, ending with a slash.
        /// </summary>
        public static string MonitoringUrl { get; set; }

        public static string PosId { get; set; }

        /// <summary>
        /// Key of the signature sent with every monitoring request.
        /// </summary>
        public static string MonitoringSecret { get; set; }

        /// <summary>
        /// Seconds between two polls for a monitoring command; 0 or less turns polling off.
        /// </summary>
        public static int PollSeconds { get; set; }

        /// <summary>
        /// A section per mode name ("master", "slave") holding any Gui keys to override.
        /// </summary>
        public static Dictionary<string, JObject> Modes { get; set; }
    }
}
