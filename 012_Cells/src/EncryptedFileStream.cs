/*
 * Pairs an encryption algorithm with a key. The name-based constructor checks its arguments, turns
 * the name into an identifier and then into an algorithm. Open turns the algorithm back into a
 * name, creates the cipher from it and the key, and wraps it in a SecureStreamWrapper.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class EncryptedFileStream : EncryptedFileBase
{
    private readonly Algorithm algorithm;
    private readonly FlaggedEquatable key;

    public EncryptedFileStream(string name, FlaggedEquatable key)
    {
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        if (key == null)
        {
            throw new ArgumentNullException("value");
        }
        // A key whose flag is set is rejected even though it is not null.
        if (key.GetFlag())
        {
            throw new ArgumentException("Is Null!", "value");
        }
        ObjectIdentifier identifier = KeyCodec.btpf(name);
        this.key = key;
        this.algorithm = KeyCodec.btpf(identifier, name);
    }

    /// <summary>
    /// This constructor does no checks, so null values are stored as given.
    /// </summary>
    public EncryptedFileStream(Algorithm algorithm, FlaggedEquatable key)
    {
        this.key = key;
        this.algorithm = algorithm;
    }

    public object GetHandle()
    {
        return this.algorithm;
    }

    public Transport Open()
    {
        string name = KeyCodec.btpf(this.algorithm);
        return new SecureStreamWrapper(CipherFactory3.bfvb(name, false,
        this.key, null));
    }
}
