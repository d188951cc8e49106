/*
 * Writes timestamped diagnostic lines to the debug output, each prefixed with a product string
 * built lazily from the executing assembly's version. The formatting overloads and caller-name
 * helpers all funnel into the single-message WriteLine, and one overload has the shape of the MSAL
 * logging callback. The verbose-logging level is read from the registry once and then cached.
 */
using Microsoft.Identity.Client;
using System;
using System.Runtime.CompilerServices;

namespace Zentadex
{
    class Logger
    {
        public const string IntegrationName = "MSTeams";
        private static string productVersion = string.Empty;
        private static string productInfo = string.Empty;
        private static int verboseLoggingEnabled = -1;
        public static string ProductVersion
        {
            get
            {
                if (String.IsNullOrEmpty(productVersion))
                {
                    productVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                }
                return productVersion; 
            }
        }
        public static string ProductInfo
        {
            get
            {
                if (String.IsNullOrEmpty(productInfo))
                {
                    productInfo = "Busylight.MSTeams v" + ProductVersion;
                }
                return productInfo;
            }
        }
        public static int VerboseLoggingEnabled
        {
            get
            {
                // -1 marks the level as not yet read; a stored negative value would leave the
                // cache unfilled, so the registry would be read again on every call.
                if (verboseLoggingEnabled < 0)
                {
                    verboseLoggingEnabled = Registry.GetDwordValue("VerboseLogging", 0);
                }
                return verboseLoggingEnabled;
            }
        }

        public static void WriteLine(string message) {
            System.Diagnostics.Debug.WriteLine(ProductInfo + " (" + DateTime.Now.ToString("HH:mm:ss") + "): " + message);
        }

        public static void WriteLine(string format, params object[] args) {
            WriteLine(string.Format(format, args));
        }

        /// <summary>
        /// The parameter list matches MSAL's LogCallback delegate (level, message, PII flag), so
        /// this method can be passed where that callback is expected.
        /// </summary>
        public static void WriteLog(LogLevel level, string message, bool containsPii) {
            WriteLine(string.Format("{0} {1}", level, message));
        }
        /// <summary>
        /// The message travels as a format argument rather than as the format itself, so braces
        /// inside it are printed literally.
        /// </summary>
        public static void WriteMethodMessage(string message, [CallerMemberName] string methodName = "")
        {
            WriteLine("{0}: {1}", methodName, message);
        }

        public static void WriteClassMethodMessage(string message, object caller, [CallerMemberName] string methodName = "")
        {
            WriteLine("{0}.{1}: {2}", caller.GetType().Name, methodName, message);
        }

        public static void WriteMethodException(string message, Exception ex, [CallerMemberName] string methodName = "")
        {
            WriteLine("{0}: {1}: {2} {3}", methodName, message, ex.Message, ex.StackTrace);
        }
    }
}
