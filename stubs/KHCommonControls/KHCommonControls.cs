// Stand-in for the Evlavel in-house library KHCommonControls (absent): configuration settings kept in the registry and a string encryption.
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace KHCommonControls
{
    public static class SharedProc
    {
        private const string SettingsKey = "Software\\Evlavel\\Settings";

        /// <summary>
        /// The stored value of the named setting, or "" when it was never set.
        /// </summary>
        public static string GetConfigurationSetting(string sName)
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(SettingsKey))
                return oKey?.GetValue(sName, "")?.ToString() ?? "";
        }

        public static void SetConfigurationSetting(string sName, string sValue)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(SettingsKey))
                oKey.SetValue(sName, sValue ?? "");
        }
    }

    /// <summary>
    /// Encrypts a string to Base64 text and back; the same input always gives the same text, as the
    /// callers compare encrypted tokens.
    /// </summary>
    public static class Encryption
    {
        public static string Encrypt(string sValue)
        {
            if (string.IsNullOrEmpty(sValue)) return "";
            byte[] bValue = Encoding.UTF8.GetBytes(sValue);
            using (Aes oAes = CreateAes())
            using (ICryptoTransform oTransform = oAes.CreateEncryptor())
                return Convert.ToBase64String(oTransform.TransformFinalBlock(bValue, 0, bValue.Length));
        }

        public static string Decrypt(string sValue)
        {
            if (string.IsNullOrEmpty(sValue)) return "";
            byte[] bValue = Convert.FromBase64String(sValue);
            using (Aes oAes = CreateAes())
            using (ICryptoTransform oTransform = oAes.CreateDecryptor())
                return Encoding.UTF8.GetString(oTransform.TransformFinalBlock(bValue, 0, bValue.Length));
        }

        private static Aes CreateAes()
        {
            Aes oAes = Aes.Create();
            using (SHA256 oSha = SHA256.Create())
            {
                byte[] bHash = oSha.ComputeHash(Encoding.UTF8.GetBytes(typeof(Encryption).FullName));
                oAes.Key = bHash;
                byte[] bIV = new byte[16];
                Array.Copy(oSha.ComputeHash(bHash), bIV, 16);
                oAes.IV = bIV;
            }
            return oAes;
        }
    }
}
