/*
 * Holds an algorithm choice, key and salt, and passes Encode and Decode on to a concrete
 * IDataEncryption built from them. A new concrete algorithm is built for each call, so changes to
 * the properties take effect on the next Encode or Decode.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    public sealed class SymmetricEncryption : IDataEncryption
    {
        public SymmetricEncryption(SymmetricAlgorithmType algorithmType, string key, string salt)
        {
            AlgorithmType = algorithmType;
            Key = key;
            Salt = salt;
        }

        public SymmetricAlgorithmType AlgorithmType { get; set; }
        public string Key { get; set; }
        public string Salt { get; set; }

        /// <summary>
        /// Builds a new wrapper on every call and caches nothing, so it always uses the current
        /// AlgorithmType, Key and Salt.
        /// </summary>
        private IDataEncryption __CreateEncryptionAlgorithm()
        {
            IDataEncryption baseAlgorithm = null;
            switch (AlgorithmType)
            {
                case SymmetricAlgorithmType.DES:
                    baseAlgorithm = new DesEncryption(Key, Salt);
                    break;

                case SymmetricAlgorithmType.RC2:
                    baseAlgorithm = new Rc2Encryption(Key, Salt);
                    break;

                case SymmetricAlgorithmType.Rijndael:
                    baseAlgorithm = new RijndaelEncryption(Key, Salt);
                    break;

                case SymmetricAlgorithmType.TripleDES:
                    baseAlgorithm = new TripleDesEncryption(Key, Salt);
                    break;

                case SymmetricAlgorithmType.AES:
                    baseAlgorithm = new AesEncryption(Key, Salt);
                    break;

                case SymmetricAlgorithmType.AESNew:
                    {
                        baseAlgorithm = new AesNewEncryption(Key, Salt);
                        break;
                    }
            }
            // An AlgorithmType value matched by no case above leaves baseAlgorithm null, for
            // example an integer cast to the enum that has no named member; Rijndael is then used
            // as the fallback.
            if (baseAlgorithm == null)
            {
                baseAlgorithm = new RijndaelEncryption(Key, Salt);
            }
            return baseAlgorithm;
        }

        public string Encode(string source)
        {
            return __CreateEncryptionAlgorithm().Encode(source);
        }

        public string Decode(string source)
        {
            // Decode uses the same selection as Encode, so changing a property between the two
            // calls switches the algorithm or key used for decoding.
            return __CreateEncryptionAlgorithm().Decode(source);
        }
    }
}
