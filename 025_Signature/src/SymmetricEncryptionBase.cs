/*
 * Encrypts text into Base64 and decrypts it back with a symmetric algorithm supplied by a
 * subclass. The constructor stores an algorithm type, a key and an initial vector. Encode and
 * Decode each create a new algorithm through CreateAlgorithm, passing it the stored initial
 * vector, and then use that instance's own Key and IV.
 */
using System;
using System.Security.Cryptography;
using GalnoRas.Signature.Domain.Extensions;

internal abstract class SymmetricEncryptionBase : IDataEncryption
{
    private GalnoRas.Signature.Domain.Extensions.SymmetricAlgorithmType algorithmType;
    private string key;
    private string initVector;

    protected SymmetricEncryptionBase(SymmetricAlgorithmType symmetricAlgorithmType, string key, string initialVector)
    {
        SetAlgorithmType(symmetricAlgorithmType);
        SetKey(key);
        SetInitVector(initialVector);
    }

    internal SymmetricAlgorithmType GetAlgorithmType()
    {
        return algorithmType;
    }

    internal void SetAlgorithmType(SymmetricAlgorithmType value)
    {
        algorithmType = value;
    }

    internal string GetKey()
    {
        return key;
    }

    internal void SetKey(string value)
    {
        key = value;
    }

    internal string GetInitVector()
    {
        return initVector;
    }

    internal void SetInitVector(string value)
    {
        initVector = value;
    }

    /// <summary>
    /// The base returns null, so a subclass must override this and return an algorithm whose Key
    /// and IV are already set; otherwise Encode and Decode fail when they ask it for an encryptor.
    /// </summary>
    protected virtual SymmetricAlgorithm CreateAlgorithm(string key)
    {
        return null;
    }

    /// <summary>
    /// Encodes the specified source text
    /// </summary>
    /// <param name="source">The source text</param>
    /// <returns>System.String.</returns>
    public string Encode(string source)
    {
        byte[] result = null;
        using (var crypto = CreateAlgorithm(GetInitVector()))
        using (var encryptor = crypto.CreateEncryptor(crypto.Key, crypto.IV))
        using (var memoryStream = new System.IO.MemoryStream())
        {
            // The writer and crypto stream are disposed before ToArray reads the buffer, which
            // flushes the final padded block; reading inside this block would lose it.
            using (var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
            using (var writter = new System.IO.StreamWriter(cryptoStream))
            {
                writter.Write(source);
            }

            result = memoryStream.ToArray();
        }

        // The text is written as UTF-8 by the StreamWriter default, and the cipher bytes are
        // returned as Base64.
        return System.Convert.ToBase64String(result);
    }

    /// <summary>
    /// Decodes the specified source text
    /// </summary>
    /// <param name="source">The source text</param>
    /// <returns>System.String.</returns>
    public string Decode(string source)
    {
        string result = string.Empty;
        using (var crypto = CreateAlgorithm(GetInitVector()))
        using (var decryptor = crypto.CreateDecryptor(crypto.Key, crypto.IV))
        using (var memoryStream = new System.IO.MemoryStream(System.Convert.FromBase64String(source)))
        using (var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
        using (var reader = new System.IO.StreamReader(cryptoStream))
        {
            // The input must be valid Base64 and must have been produced with the same key and IV,
            // or decryption throws.
            result = reader.ReadToEnd();
        }

        return result;
    }
}
