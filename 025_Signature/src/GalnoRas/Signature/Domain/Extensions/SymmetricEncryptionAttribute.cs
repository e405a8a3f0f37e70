using System;
using GalnoRas.Signature.Config;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary> 
    /// Symmetric encryption (key encoding-decoding method) as attribute. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class SymmetricEncryptionAttribute : Attribute, IDataEncryption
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
        public SymmetricEncryptionAttribute(SymmetricAlgorithmType algorithmType, string key, string salt)
        {
            // The properties are private, so an instance's settings are fixed once it is
            // constructed. When this class is used as an attribute, every argument must be a
            // compile-time constant.
            this.AlgorithmType = algorithmType;
            this.Key = key;
            this.Salt = salt;
        }

        /// <summary>
        /// Constructor for initial values and default <see cref="SymmetricEncryption.Salt"/> value
        /// </summary>
        /// <param name="algorithmType">Symmetric algorithm type</param>
        /// <param name="key">Symmetric key</param>
        public SymmetricEncryptionAttribute(SymmetricAlgorithmType algorithmType, string key)
            : this(algorithmType, key, StringDecryptor.GetString(-2029205313))
        {
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Symmetric algorithm type
        /// </summary>
        private SymmetricAlgorithmType AlgorithmType
        {
            get { return this.algorithmType; }
            set { this.algorithmType = value; }
        }

        /// <summary>
        /// Symmetric key
        /// </summary>
        private string Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// Symmetric salt
        /// </summary>
        private string Salt
        {
            get { return this.salt; }
            set { this.salt = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This delegates to SymmetricEncryption, so the type-to-engine mapping and the fallback
        /// for unlisted types are shared with that class. The default-salt expression is the same
        /// one. A new instance is created on every Encode or Decode.
        /// </summary>
        private IDataEncryption GetAlgorithm()
        {
            return new SymmetricEncryption(this.AlgorithmType, this.Key, this.Salt);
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
