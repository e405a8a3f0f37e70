using System;
using System.Security.Cryptography;
using System.Linq;
using System.Text;

namespace GalvoNix
{
    /// <summary>
    /// Encrypts the values KHData hands out (connection details, user name and password) with a key
    /// made from a value name and a date, so only a caller that knows both can read them back.
    /// </summary>
    internal static class KDEncryption
    {
        public static string Encrypt(string sValue)
        {
            return Encrypt(sValue, string.Empty, string.Empty);
        }

        public static string Encrypt(string sValue, string sKey, string sDate)
        {
            if (string.IsNullOrEmpty(sValue)) return string.Empty;
            byte[] bValue = Encoding.UTF8.GetBytes(sValue);
            using (Aes oAes = CreateAes(sKey, sDate))
            using (ICryptoTransform oTransform = oAes.CreateEncryptor())
                return Convert.ToBase64String(oTransform.TransformFinalBlock(bValue, 0, bValue.Length));
        }

        public static string Decrypt(string sValue, string sKey, string sDate)
        {
            if (string.IsNullOrEmpty(sValue)) return string.Empty;
            byte[] bValue = Convert.FromBase64String(sValue);
            using (Aes oAes = CreateAes(sKey, sDate))
            using (ICryptoTransform oTransform = oAes.CreateDecryptor())
                return Encoding.UTF8.GetString(oTransform.TransformFinalBlock(bValue, 0, bValue.Length));
        }

        private static Aes CreateAes(string sKey, string sDate)
        {
            Aes oAes = Aes.Create();
            using (SHA256 oSha = SHA256.Create())
            {
                byte[] bHash = oSha.ComputeHash(Encoding.UTF8.GetBytes(sKey + "|" + sDate));
                oAes.Key = bHash;
                oAes.IV = oSha.ComputeHash(bHash).Take(16).ToArray();
            }
            return oAes;
        }
    }
}
