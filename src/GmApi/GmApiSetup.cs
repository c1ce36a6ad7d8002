using GiftomanApi;
using VelsaRo.Core.Common.Configuration;

namespace VelsaRo.GuiPart.GmApi
{
    public static class GmApiSetup
    {
        /// <summary>
        /// Gives the client library the backend address and POS key from config; called before
        /// the first request.
        /// </summary>
        public static void Apply()
        {
            GmClient.Configure(Config.BackendUrl, Config.PosKey);
        }
    }
}
