/*
 * Turns strings into Base64 ciphertext and back with a SymmetricAlgorithm that a subclass builds
 * from the stored passphrase. The constructor stores the parameters, identifier and passphrase
 * through their setters. Encrypt and Decrypt each create a fresh algorithm and use that instance's
 * own Key and IV. A round trip therefore works only if the subclass yields the same key and IV for
 * the same passphrase.
 */
using System;
using System.IO;
using System.Security.Cryptography;

abstract class SymmetricStringCipher : IStringTransform2
{
    private gnd parameters;
    private string identifier;
    private string passphrase;

    protected SymmetricStringCipher(gnd parameters, string identifier, string passphrase)
    {
        SetParameters(parameters);
        SetIdentifier(identifier);
        SetPassphrase(passphrase);
    }

    internal gnd GetParameters()
    {
        return parameters;
    }

    internal void SetParameters(gnd value)
    {
        parameters = value;
    }

    internal string GetIdentifier()
    {
        return identifier;
    }

    internal void SetIdentifier(string value)
    {
        identifier = value;
    }

    internal string GetPassphrase()
    {
        return passphrase;
    }

    internal void SetPassphrase(string value)
    {
        passphrase = value;
    }

    /// <summary>
    /// The base version returns null, so a subclass must override this before Encrypt or Decrypt
    /// can run.
    /// </summary>
    protected virtual SymmetricAlgorithm CreateAlgorithm(string passphrase) { return null; }

    public string Encrypt(string plainText)
    {
        byte[] encrypted;
        using (SymmetricAlgorithm algorithm = CreateAlgorithm(GetPassphrase()))
        using (var encryptor = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV))
        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            using (var sw = new StreamWriter(cs))
                sw.Write(plainText);

            // Disposing the writer and CryptoStream first flushes the final padded block into ms,
            // so reading ms inside that inner block would miss it.
            encrypted = ms.ToArray();
        }
        return Convert.ToBase64String(encrypted);
    }

    public string Decrypt(string cipherText)
    {
        string result = string.Empty;
        using (SymmetricAlgorithm algorithm = CreateAlgorithm(GetPassphrase()))
        using (var decryptor = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV))
        {
            byte[] data;
            try
            {
                data = Convert.FromBase64String(cipherText);
            }
            catch(Exception)
            {
                // Text that is not valid Base64 is taken as raw ciphertext. Encoding its UTF-8
                // bytes to Base64 and decoding them again returns those same bytes.
                data = Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(cipherText)));
            }
            using (var ms = new MemoryStream(data))
            using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(cs))
                result = reader.ReadToEnd();
        }
        return result;
    }
}
