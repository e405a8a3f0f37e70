using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Symmetric encryption (key encoding-decoding method). 
    /// </summary>
    public sealed class SymmetricEncryption : IDataEncryption
    {
        #region Fields

        private SymmetricAlgorithmType algorithmType;
        private string key;
        private string salt;
        #endregion
        #region	Constructors

        /// <summary>
        /// Constructor for all initial values
        /// </summary>
        /// <param name="algorithmType">Symmetric algorithm type</param>
        /// <param name="key">Symmetric key</param>
        /// <param name="salt">Symmetric salt. Optional values for the DES, RC2, Rijndael and TripleDES algorithms.
        /// For all other algorithms this parameter will be ignored.
        /// </param>
        public SymmetricEncryption(SymmetricAlgorithmType algorithmType, string key, string salt)
        {
            // Both constructors end here. The two-argument constructor uses, as Salt, whatever
            // StringDecryptor.GetString returns for its fixed argument, so data encoded with it
            // needs that same salt to decode.
            this.AlgorithmType = algorithmType;
            this.Key = key;
            this.Salt = salt;
        }

        /// <summary>
        /// Constructor for initial values and default <see cref="SymmetricEncryption.Salt"/> value
        /// </summary>
        /// <param name="algorithmType">Symmetric algorithm type</param>
        /// <param name="key">Symmetric key</param>
        public SymmetricEncryption(SymmetricAlgorithmType algorithmType, string key)
            : this(algorithmType, key, StringDecryptor.GetString(-2029205313))
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Symmetric algorithm type
        /// </summary>
        public SymmetricAlgorithmType AlgorithmType
        {
            get { return this.algorithmType; }
            set { this.algorithmType = value; }
        }

        /// <summary>
        /// Symmetric key
        /// </summary>
        public string Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// Symmetric salt
        /// </summary>
        public string Salt
        {
            get { return this.salt; }
            set { this.salt = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A new engine is built on every call, so changes to AlgorithmType, Key or Salt take
        /// effect from the next Encode or Decode. Decode must use the same type, key and salt that
        /// Encode used.
        /// </summary>
        private IDataEncryption GetAlgorithm()
        {
            IDataEncryption encryption = null;
            switch (this.AlgorithmType)
            {
                case SymmetricAlgorithmType.DES:
                    encryption = new DesEncryption(this.Key, this.Salt);
                    break;
                case SymmetricAlgorithmType.RC2:
                    encryption = new RC2Encryptor(this.Key, this.Salt);
                    break;
                case SymmetricAlgorithmType.Rijndael:
                    encryption = new RijndaelPasswordCipher(this.Key, this.Salt);
                    break;
                case SymmetricAlgorithmType.TripleDES:
                    encryption = new TripleDesAlgorithm(this.Key, this.Salt);
                    break;
            }
            
                
            // Any AlgorithmType without a case above falls back to RijndaelPasswordCipher, which
            // still receives Salt.
            if (encryption == null)
                encryption = new RijndaelPasswordCipher(this.Key, this.Salt);
            
            return encryption;
        }
        #endregion

        #region IDataEncryption Members

        /// <summary>
        /// Encode string
        /// </summary>
        /// <param name="source">Source data</param>
        /// <returns>Encode string</returns>
        public string Encode(string source)
        {
            return GetAlgorithm().Encode(source);
        }

        /// <summary>
        /// Decode string
        /// </summary>
        /// <param name="source">Source data</param>
        /// <returns>Decode string</returns>
        public string Decode(string source)
        {
            return GetAlgorithm().Decode(source);
        }
        #endregion
    }
}
