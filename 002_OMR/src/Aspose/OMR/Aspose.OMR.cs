/*
 * Loads a license from a file name or a stream, checks its signature with a built-in key pair, and
 * installs a configured LicenseChecker as the shared LicenseChecker.instance only when every check
 * passes. A non-empty name and the stream overload both go through VerifyLicense, whose status
 * code is handed to LicenseReporter.Report. The codes are 0 for success, 1 for a subject listed in
 * the settings or alias dictionaries, 2 when RuntimeState's error flag was set during signature
 * checking, 3 when no keyword names the product, 4 when the second date has passed, and 1000000000
 * plus decoded digits when the release date is later than the first date. VerifyLicense clears
 * RuntimeState's last error before checking, and CheckSignature and BuildExpectedBlock may set it
 * before the status is decided. The settings and alias dictionaries are loaded once and cached in
 * static fields of LicenseChecker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Aspose.OMR
{
    /// <summary>
    /// Represents a class to extract value of LicensePath and set it into the License class.
    /// </summary>
    public partial class License
    {
        /// <summary>
        /// String-resolver IDs of the accepted product names; ContainsProductName resolves each one
        /// through StringResolver.Lookup on every comparison.
        /// </summary>
        private static readonly int[] ProductNameIds = new int[]
        {
            -1098468491, -1098468538, -1098468518, -1098468422, -1098468452, -1098468362,
            -1098468394, -1098468810, -1098468848, -1098468738, -1098468776, -1098468693
        };

        /// <summary>
        /// Backing field for Embedded; the shown code only reads and writes it through that
        /// property.
        /// </summary>
        private bool samplesData;
        internal static void InitializeState()
        {
            LicenseChecker.Initialize();
        }
        /// <summary>
        /// @option_setup(SetLicense)@li_license(Aspose.OMR).
        /// </summary>
        /// <param name="licenseName">@lic_file_path_name(Aspose.OMR, .lic).</param>
        public void SetLicense(string licenseName)
        {
            if ( licenseName== null )
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098461716));
            }

            LicenseChecker setupBase = new LicenseChecker();
            int result;
            try
            {
                // Captured here so that OpenStream receives the assembly that called SetLicense
                // rather than this library.
                Assembly executingAssembly = Assembly.GetCallingAssembly();
                result = 0;
                try
                {
                    if (!licenseName.Equals(string.Empty))
                    {
                        using (Stream stream = LicenseChecker.OpenStream(licenseName, executingAssembly))
                        {
                            result = VerifyLicense(setupBase, stream);
                        }
                    }
                    else
                    {
                        // An empty name skips verification: a fresh, unconfigured checker becomes
                        // the shared instance and result stays 0, so Report still receives 0.
                        LicenseChecker.instance = setupBase;
                    }
                }
                catch (Exception inner)
                {
                    throw new InvalidOperationException(inner.Message);
                }
            }
            catch (Exception ex)
            {
                // A failure is wrapped twice: the inner catch keeps only the original message, and
                // this one prefixes a resolved string to it.
                throw new InvalidOperationException(StringResolver.Lookup(-1098461711) + ex.Message);
            }

            LicenseReporter reporter = new LicenseReporter();
            // Report runs only when no exception escaped; a non-zero status is passed on here
            // rather than thrown.
            reporter.Report(result);
        }

        /// <summary>
        /// @option_setup(SetLicense)@li_license(Aspose.OMR).
        /// </summary>
        /// <param name="stream">Stream object containing license xml data.</param>
        public void SetLicense(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098461730));
            }

            // There is no empty-input shortcut here, and the stream is not disposed, so the caller
            // keeps ownership of it.
            LicenseChecker setupBase = new LicenseChecker();
            int result;
            try
            {
                result = VerifyLicense(setupBase, stream);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(StringResolver.Lookup(-1098461711) + e.Message);
            }

            LicenseReporter reporter = new LicenseReporter();
            reporter.Report(result);
        }


        /// <summary>
        /// Set Embedded flag to check for Embedded license
        /// </summary>
        public bool Embedded
        {
            get
            {
                return samplesData;
            }
            set
            {
                samplesData = value;
            }
        }

        internal static string GetXorText()
        {
            // Masked bytes that GetActualData unmasks; the result is returned as text.
            byte[] defaultLicenseData = new byte[] { 20, 6, 5, 26, 6, 16, 123, 26, 24, 7, 117, 16, 3, 20, 25, 0, 20, 1, 28, 26, 27, 117, 24, 26, 17, 16 };
            string licenseData = string.Empty;
            GetActualData(defaultLicenseData, out licenseData);
            return licenseData;
        }

        private static void GetActualData(byte[] data, out string value)
        {
            byte[] plain = new byte[data.Length];
            for (int n = 0; n < data.Length; ++n)
            {
                // Each byte is XORed with 85, and XOR with the same key undoes itself. The output
                // has the same length as the input, so an empty array gives an empty string.
                plain[n] = (byte)(data[n] ^ 85);
            }
            value = System.Text.Encoding.UTF8.GetString(plain, 0, data.Length);
        }

        private static int VerifyLicense(LicenseChecker checker, Stream stream)
        {
            int result = 0;
            // Clears the shared error flag so a value left by an earlier call cannot turn this
            // call's result into 2.
            RuntimeState.SetLastError(0);

            DocumentMetadataReader reader = new DocumentMetadataReader(stream);
            string data = reader.GetOuterXml();
            string signatureText = reader.GetInnerXml();
            // The outer XML is the signed payload and is hashed as UTF-16 bytes, while the inner
            // XML carries the Base64 signature.
            byte[] dataBytes = Encoding.Unicode.GetBytes(data);
            byte[] signature;
            try
            {
                signature = Convert.FromBase64String(signatureText);
            }
            catch (Exception)
            {
                // Text that is not valid Base64 becomes a 128-byte zero array, which also makes
                // SelectKeyText pick its 128-byte-signature key.
                signature = new byte[128];
            }

            string keyText = SelectKeyText(data, signature.Length == 128);
            // The selected key text becomes the primary array, passed as the modulus to
            // CheckSignature, and a resolved constant becomes the secondary, passed as the
            // exponent.
            ByteArrayPair keyPair = new ByteArrayPair(
                Convert.FromBase64String(keyText),
                Convert.FromBase64String(StringResolver.Lookup(-1098467723)));
            bool signatureValid = CheckSignature(keyPair.primary, keyPair.secondary, dataBytes, signature);

            LicenseEdition edition;
            // The title must match one of two resolved names; any other title throws before the
            // signature result is consulted.
            if (reader.GetTitle().Equals(StringResolver.Lookup(-1098468678)))
            {
                edition = LicenseEdition.Professional;
            }
            else if (reader.GetTitle().Equals(StringResolver.Lookup(-1098468713)))
            {
                edition = LicenseEdition.Enterprise;
            }
            else
            {
                throw new InvalidOperationException(StringResolver.Lookup(-1098468634));
            }

            string subject = reader.GetSubject();
            DateTime created = reader.GetCreated();
            DateTime modified = reader.GetModified();
            string[] keywords = reader.GetKeywords();
            if (!signatureValid)
            {
                throw new InvalidOperationException(StringResolver.Lookup(-1098462173));
            }

            // Fields are copied into the checker before the remaining checks, but the checker
            // becomes the shared instance only when result ends at 0.
            checker.key = subject;
            checker.expiryClock.amx(created);
            checker.trustedClock.amx(modified);
            checker.resourceNames = keywords;
            checker.payload = edition;

            // Both dictionaries are loaded on first use and cached in LicenseChecker's static
            // fields for later calls.
            Dictionary<string, string> settings = LicenseChecker.settings;
            if (settings == null)
            {
                settings = LicenseChecker.LoadKeyDictionary(StringResolver.Lookup(-1098462082), null);
                LicenseChecker.settings = settings;
            }
            Dictionary<string, string> aliases = LicenseChecker.aliases;
            if (aliases == null)
            {
                aliases = LicenseChecker.LoadKeyDictionary(StringResolver.Lookup(-1098462113), StringResolver.Lookup(-1098462024));
                LicenseChecker.aliases = aliases;
            }

            // A subject found in either dictionary gives status 1 and returns at once, before the
            // product and date checks.
            if (settings.ContainsKey(checker.key) || aliases.ContainsKey(checker.key))
            {
                result = 1;
            }
            // Status 2 covers a signature of the wrong length or a block too short for the digest,
            // both flagged through RuntimeState while the signature was checked.
            if (result == 0 && RuntimeState.GetLastError() > 0)
            {
                result = 2;
            }
            if (result != 0)
            {
                return result;
            }

            if (!ContainsProductName(checker.resourceNames))
            {
                result = 3;
            }
            if (result == 0)
            {
                DateTime releaseDate = DateTime.ParseExact(StringResolver.Lookup(-1098461459), StringResolver.Lookup(-1098461444), CultureInfo.InvariantCulture);
                // If the resolved release date is later than the first clock's date, the status
                // becomes 1000000000 plus whatever DecodeDigits returns for that date formatted
                // with a resolved pattern.
                if (releaseDate > checker.expiryClock.amw())
                {
                    result = 1000000000;
                    string digits = checker.expiryClock.anl(StringResolver.Lookup(-1098461540), CultureInfo.InvariantCulture);
                    result += LicenseChecker.DecodeDigits(digits);
                }
                // The current local time is compared with the second clock only when the
                // release-date check left result at 0.
                if (result == 0 && DateTime.Now > checker.trustedClock.amw())
                {
                    result = 4;
                }
                if (result == 0)
                {
                    checker.mode = LicenseMode.Licensed;
                    LicenseChecker.instance = checker;
                }
            }
            return result;
        }

        private static bool ContainsProductName(string[] names)
        {
            // Returns true on the first keyword equal to any resolved product name. string.Equals
            // here is ordinal and case-sensitive, and an empty keyword array gives false.
            foreach (string name in names)
            {
                foreach (int id in ProductNameIds)
                {
                    if (name.Equals(StringResolver.Lookup(id)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses one of four resolved Base64 key texts. The choice depends on whether any element
        /// with the resolved tag name has inner text containing the resolved marker, ignoring case,
        /// and on whether the signature is 128 bytes long.
        /// </summary>
        private static string SelectKeyText(string data, bool shortSignature)
        {
            bool marked = false;
            // Empty data skips parsing and counts as unmarked.
            if (!string.IsNullOrEmpty(data))
            {
                XmlDocument document = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                document.XmlResolver = null;
                document.LoadXml(data);
                foreach (XmlNode node in document.GetElementsByTagName(StringResolver.Lookup(-1098467714)))
                {
                    string text = node.InnerText;
                    if (!string.IsNullOrEmpty(text) && text.IndexOf(StringResolver.Lookup(-1098467761), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        marked = true;
                        break;
                    }
                }
            }

            if (marked)
            {
                return shortSignature ? StringResolver.Lookup(-1098462024) : StringResolver.Lookup(-1098468614);
            }
            return shortSignature ? StringResolver.Lookup(-1098467400) : StringResolver.Lookup(-1098469349);
        }

        /// <summary>
        /// Applies the public-key operation to the signature and compares the output with the
        /// padded digest block that BuildExpectedBlock rebuilds from the data.
        /// </summary>
        private static bool CheckSignature(byte[] modulus, byte[] exponent, byte[] dataBytes, byte[] signature)
        {
            bool invalid = false;
            // A length mismatch sets error 1 and marks the result invalid, but the computation
            // still runs, so VerifyLicense later reports status 2.
            if (signature.Length != modulus.Length)
            {
                RuntimeState.SetLastError(1);
                invalid = true;
            }

            byte[] trimmed = ByteArrayHelper.TrimLeadingZeros(signature);
            TwoKeyCipher cipher = new TwoKeyCipher(modulus, exponent);
            byte[] decrypted = ByteArrayHelper.Encode(cipher, trimmed);
            // The output is padded on the left to duo() >> 3 bytes, that is, duo() divided by 8.
            byte[] actual = ByteArrayHelper.PadLeft(decrypted, cipher.GetKeyOne().duo() >> 3);
            byte[] expected = BuildExpectedBlock(modulus, dataBytes, actual.Length);

            if (actual.Length != expected.Length)
            {
                invalid = true;
            }
            else
            {
                // Every byte is compared without an early exit, and once invalid is true it stays
                // true.
                for (int i = 0; i < actual.Length; i++)
                {
                    invalid = invalid || actual[i] != expected[i];
                }
            }
            return !invalid;
        }

        /// <summary>
        /// Builds 00 01, a run of FF bytes, 00, then prefix and hash, which is the PKCS #1 v1.5
        /// signature padding layout. For example, with length 128 and a 35-byte digest part, the
        /// run is 128 - 35 - 3 = 90 bytes, giving 128 bytes in all.
        /// </summary>
        private static byte[] BuildExpectedBlock(byte[] modulus, byte[] dataBytes, int length)
        {
            KeySize keySize = GetKeySize(modulus);
            MemoryStream digestInfo = new MemoryStream();
            byte[] prefix = GetDigestPrefix(keySize);
            digestInfo.Write(prefix, 0, prefix.Length);
            byte[] hash = HashProvider.ComputeHash2(keySize, dataBytes);
            digestInfo.Write(hash, 0, hash.Length);
            // Fewer than 8 padding bytes would remain, so error 11 is flagged. If paddingCount
            // goes negative, the loop writes nothing and the block is longer than length, which
            // fails the length comparison in CheckSignature.
            if (length < digestInfo.Length + 11L)
            {
                RuntimeState.SetLastError(11);
            }

            MemoryStream block = new MemoryStream();
            block.WriteByte(0);
            block.WriteByte(1);
            int paddingCount = length - (int)digestInfo.Length - 3;
            for (int i = 0; i < paddingCount; i++)
            {
                block.WriteByte(255);
            }
            block.WriteByte(0);
            digestInfo.WriteTo(block);
            return block.ToArray();
        }

        private static KeySize GetKeySize(byte[] modulus)
        {
            // Only 128-byte and 256-byte moduli are accepted; any other length throws, with the
            // length formatted into the message.
            switch (modulus.Length)
            {
                case 128:
                    return KeySize.Bits1024;
                case 256:
                    return KeySize.Bits2048;
                default:
                    throw new InvalidOperationException(string.Format(StringResolver.Lookup(-1098449573), modulus.Length));
            }
        }

        private static byte[] GetDigestPrefix(KeySize keySize)
        {
            // Each key size has its own fixed prefix written before the hash, and
            // HashProvider.ComputeHash2 is called with the same key size.
            switch (keySize)
            {
                case KeySize.Bits1024:
                    return new byte[] { 48, 33, 48, 9, 6, 5, 43, 14, 3, 2, 26, 5, 0, 4, 20 };
                case KeySize.Bits2048:
                    return new byte[] { 48, 49, 48, 13, 6, 9, 96, 134, 72, 1, 101, 3, 4, 2, 1, 5, 0, 4, 32 };
                default:
                    throw new ArgumentException(StringResolver.Lookup(-1098449593));
            }
        }
    }
    /// <summary>
    /// Allows to set public and private keys
    /// </summary>
    public class Metered
    {
        /// <summary>
        /// Call this method to set public and private keys
        /// </summary>
        /// <param name="publicKey">Public key</param>
        /// <param name="privateKey">Private key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
        }

        /// <summary>
        /// Returns total number of datafiles submitted since instatiating Metered object
        /// </summary>
        /// <returns>Total number of datafiles submitted for recognition</returns>
        public static decimal GetConsumptionQuantity()
        {
            return 0.0M;
        }

        /// <summary>
        /// Returns total count of credits consumed since instatiating Metered object
        /// </summary>
        /// <returns>Total count of credits consumed</returns>
        public static decimal GetConsumptionCredit()
        {
            return 0.0M;
        }

        /// <summary>
        /// Gets product name
        /// </summary>
        /// <returns>Product name</returns>
        public string GetProductName()
        {
 
            return "OMR";
        }

        /// <summary>
        /// Returns true if product has been licensed (including evaluation version)
        /// </summary>
        /// <returns>Returns true if product has been licensed, otherwise false.</returns>
        public static bool IsMeteredLicensed()
        {
            return false;
        }
    }
}
