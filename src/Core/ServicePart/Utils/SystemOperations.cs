using System;

namespace VelsaRo.Core.ServicePart.Utils
{
    public static class SystemOperations
    {
        /// <summary>
        /// The name of the user running the program.
        /// </summary>
        public static string GetUserName()
        {
            return Environment.UserName;
        }
    }
}
