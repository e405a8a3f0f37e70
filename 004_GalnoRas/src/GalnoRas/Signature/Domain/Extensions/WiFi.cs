using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    public class WiFi
    {
        /// <summary>
        /// Gets  or sets the SSID of the WiFi network
        /// </summary>
        public string SSID { get; set; }

        /// <summary>
        /// Gets  or sets the Password. Can be empty
        /// </summary>

        public string Password { get; set; }

        /// <summary>
        /// Gets  or sets the Encryption type
        /// </summary>
        public WiFiEncryptionType Encryption { get; set; }

        /// <summary>
        /// Gets  or sets whether the WiFi network is hidden
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Hidden is not compared, so networks that differ only in Hidden are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var card = obj as WiFi;
            var result = card != null;
            result = result && SSID == card.SSID;
            result = result && Password == card.Password;
            result = result && Encryption == card.Encryption;
            return result;
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Equals. Encryption is hashed through its name string,
            // so equal values give equal hashes.
            return (SSID != null ? SSID.GetHashCode() : 0)
                  + (Password != null ? Password.GetHashCode() : 0)
                  + Encryption.ToString().GetHashCode();
        }
    }
}
