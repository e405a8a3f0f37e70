/*
 * Lets a class or struct declare a symmetric algorithm, key and salt as an attribute that is
 * itself an IDataEncryption, with at most one per type. The constructor fixes the three values in
 * private properties. Encode and Decode pass on to a SymmetricEncryption built from those values
 * on each call, so that class does the algorithm selection, including its Rijndael fallback.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class SymmetricEncryptionAttribute : Attribute, IDataEncryption
    {
        public SymmetricEncryptionAttribute(SymmetricAlgorithmType algorithmType, string key, string salt)
        {
            AlgorithmType = algorithmType;
            Key = key;
            Salt = salt;
        }

        /// <summary>
        /// Only the constructor writes these fields, through the private setters, so an attribute
        /// instance keeps the values it was declared with.
        /// </summary>
        private SymmetricAlgorithmType __AlgorithmType;
        private String __Key;
        private string __Salt;

        private SymmetricAlgorithmType AlgorithmType
        {
            get { return this.__AlgorithmType; }
            set { this.__AlgorithmType = value; }
        }

        private string Key
        {
            get { return this.__Key; }
            set { this.__Key = value; }
        }

        private string Salt
        {
            get { return this.__Salt; }
            set { this.__Salt = value; }
        }

        private IDataEncryption __ConvertToDataEncryption()
        {
            // A new SymmetricEncryption is created for each Encode or Decode call.
            return new SymmetricEncryption(AlgorithmType, Key, Salt);
        }

        public string Encode(string source)
        {
            return __ConvertToDataEncryption().Encode(source);
        }

        public string Decode(string source)
        {
            return __ConvertToDataEncryption().Decode(source);
        }
    }
}
