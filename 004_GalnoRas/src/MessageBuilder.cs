/*
 * Collects entries in Entries, in call order. Each Add method wraps its arguments in an entry
 * object: payloads, named keys, password-derived encryptors or key-agreement entries. RandomSource
 * supplies the random bytes and parameters used by CreateRandomKey. CreateEncryptedEntry and
 * CreateRandomKey are virtual helpers that turn an algorithm name and key material into an
 * identifier with parameters.
 */
using System;
using System.Collections;

internal class MessageBuilder
{
    /// <summary>
    /// The field is readonly, but the list is still mutable and is shared with every reader of the
    /// field.
    /// </summary>
    internal readonly IList Entries = EnvironmentHelpers.NewList();

    internal readonly RandomSource2 RandomSource;

    /// <summary>
    /// Indexed by key size in bits when that size is below 256.
    /// </summary>
    internal static readonly short[] VersionTable;

    public static readonly string AlgorithmName1;

    /// <summary>
    /// The one algorithm name whose parameters CreateRandomKey builds itself.
    /// </summary>
    public static readonly string RandomKeyAlgorithm;

    public static readonly string AlgorithmName3;

    public static readonly string AlgorithmName4;

    public static readonly string AlgorithmName5;

    public static readonly string AlgorithmName6;

    public static readonly string AlgorithmName7;

    public static readonly string AlgorithmName8;

    public static readonly string AlgorithmName9;

    public static readonly string AlgorithmName10;

    public static readonly string AlgorithmName11;

    public static readonly string AlgorithmName12;

    public static readonly string AlgorithmName13;

    public static readonly string AlgorithmName14;

    public static readonly string AlgorithmName15;

    public static readonly string AlgorithmName16;

    public static readonly string AlgorithmName17;

    public static readonly string AlgorithmName18;

    public static readonly string AlgorithmName19;

    internal IDictionaryConverter Header;

    public MessageBuilder(RandomSource2 randomSource)
    {
        RandomSource = randomSource;
    }

    public IDictionaryConverter GetHeader()
    {
        return Header;
    }

    public void SetHeader(IDictionaryConverter header)
    {
        Header = header;
    }

    public void AddPayload(AttributeHolder attributes)
    {
        PayloadEntry entry = new PayloadEntry();
        entry.Set(attributes);
        Entries.Add(entry);
    }

    public void AddKeyedPayload(FlagHolder key, byte[] data)
    {
        PayloadEntry entry = new PayloadEntry();
        entry.Set(key);
        // The data bytes are wrapped in a BinaryPartWriter and stored beside the key.
        entry.Set(new BinaryPartWriter(data));
        Entries.Add(entry);
    }

    public void AddNamedPayload(string name, KeyParameter key, byte[] keyIdentifier)
    {
        // The KekIdentifier is built from the identifier bytes alone, with its other two values
        // null.
        AddNamedData(name, key, new KekIdentifier(keyIdentifier, null, null));
    }

    public void AddNamedData(string name, KeyParameter key, KekIdentifier identifier)
    {
        NamedDataEntry entry = new NamedDataEntry();
        entry.Set(identifier);
        entry.Set(name);
        entry.Set(key);
        Entries.Add(entry);
    }

    public void AddCertificateEntry(Pbkdf2KeyDerivation2 derivation, string algorithmName)
    {
        // The derivation's salt and iteration count become the stored parameters. The same
        // algorithmName both names the encryptor and selects the derived key.
        SequenceBinding parameters = new SequenceBinding(derivation.Salt(), derivation.IterationCount());
        CipherContentEncryptor encryptor = new CipherContentEncryptor();
        encryptor.SetEncryptionContext(new CssValueTerm(ObjectIdentifiers5.PbeWithSha1And128BitRc4, parameters));
        encryptor.SetAlgorithmName(algorithmName);
        encryptor.SetSecretKey(derivation.CreateKey(algorithmName));
        Entries.Add(encryptor);
    }

    public void AddSignedEntry(string agreementAlgorithm, FlagHolder senderPrivateKey, FlagHolder senderPublicKey, AttributeHolder recipient, string wrapAlgorithm)
    {
        IList recipients = EnvironmentHelpers.NewListWithCapacity(1);
        recipients.Add(recipient);
        // A single recipient goes into a one-element list, so the key checks in AddSignedEntries
        // still apply.
        AddSignedEntries(agreementAlgorithm, senderPrivateKey, senderPublicKey, recipients, wrapAlgorithm);
    }

    public void AddSignedEntries(string agreementAlgorithm, FlagHolder senderPrivateKey, FlagHolder senderPublicKey, ICollection recipients, string wrapAlgorithm)
    {
        // GetFlag marks a private key: the sender private key must have it and the sender public
        // key must not. Either mismatch throws ArgumentException before any entry is added.
        if (!senderPrivateKey.GetFlag())
        {
            throw new ArgumentException("Expected private key", "senderPrivateKey");
        }
        if (senderPublicKey.GetFlag())
        {
            throw new ArgumentException("Expected public key", "senderPublicKey");
        }
        SignedEntryBuilder entry = new SignedEntryBuilder();
        entry.Set(new ObjectIdentifier(agreementAlgorithm));
        entry.SetSecondary(new ObjectIdentifier(wrapAlgorithm));
        entry.Set(recipients);
        // LayoutResult takes the public key first, then the private key.
        entry.Set(new LayoutResult(senderPublicKey, senderPrivateKey));
        Entries.Add(entry);
    }

    protected internal virtual CssValueTerm CreateEncryptedEntry(string algorithm, KeyParameter key, AsnEncodable parameters, out ICipherParameters cipherParameters)
    {
        // With parameters, the content comes from them and KeyHelper combines the key with that
        // content. Without them, the content is EmptyBinaryBlock and the bare key is returned as
        // the cipher parameters.
        PdfObject content;
        if (parameters != null)
        {
            content = parameters.GetContent();
            cipherParameters = KeyHelper.CreateParameters(algorithm, key, content);
        }
        else
        {
            content = EmptyBinaryBlock.Instance;
            cipherParameters = key;
        }
        return new CssValueTerm(new ObjectIdentifier(algorithm), content);
    }

    protected internal virtual AsnEncodable CreateRandomKey(string algorithm, byte[] keyBytes)
    {
        AsnEncodable result = null;
        try
        {
            if (algorithm.Equals(RandomKeyAlgorithm))
            {
                // An 8-byte IV is filled from RandomSource.
                byte[] iv = new byte[8];
                RandomSource.NextBytes(iv);
                int keyBits = keyBytes.Length * 8;
                // Example: a 16-byte key is 128 bits, so the version is VersionTable[128]. A
                // 32-byte key is 256 bits, which is used directly.
                int version = keyBits < 256 ? VersionTable[keyBits] : keyBits;
                result = new VersionedContainer(version, iv);
            }
            else
            {
                result = KeyHelper.CreateParameters(algorithm, RandomSource);
            }
        }
        catch (CryptoException)
        {
        }
        // Null when a CryptoException was raised in either branch.
        return result;
    }
}
