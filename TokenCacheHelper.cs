using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Identity.Client;

namespace Zentadex
{
    /// <summary>
    /// Keeps the MSAL user token cache in a file of the user's, encrypted for that user, so a later
    /// run signs in silently.
    /// </summary>
    static class TokenCacheHelper
    {
        internal static readonly string CacheFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Busylight", "msalcache.bin3");

        private static readonly object FileLock = new object();

        internal static void EnableSerialization(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }

        /// <summary>
        /// Deletes the cache, so the next start must sign in anew.
        /// </summary>
        internal static void RemoveCache()
        {
            lock (FileLock)
            {
                // File.Delete throws on .NET Framework when the folder was never made.
                if (File.Exists(CacheFilePath))
                    File.Delete(CacheFilePath);
            }
        }

        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                    : null);
            }
        }

        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            if (!args.HasStateChanged)
                return;
            lock (FileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CacheFilePath));
                File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
            }
        }
    }
}
