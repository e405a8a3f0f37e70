using System;

// A cipher key: its own copy of the key bytes.
internal class KeyBytes : CipherParameters
{
    private readonly byte[] key;

    internal KeyBytes(byte[] key)
        : this(key, 0, key.Length)
    {
    }

    internal KeyBytes(byte[] key, int offset, int length)
    {
        this.key = new byte[length];
        Array.Copy(key, offset, this.key, 0, length);
    }

    internal byte[] GetKey()
    {
        return (byte[])key.Clone();
    }
}
