/*
 * Stores a private copy of a key encoding whose length must match the parameter set's block size,
 * and only ever hands out copies of it.
 */
using System;

internal sealed class FixedLengthBlob : BinaryKeyBase
{
    private readonly byte[] bytes;

    [Obsolete("Use 'FromEncoding' instead")]
    public FixedLengthBlob(CipherSuite2 parameterSet, byte[] encoding)
        : base(true, parameterSet)
    {
        if (parameterSet == null)
        {
            throw new ArgumentNullException("parameterSet");
        }

        if (encoding == null)
        {
            throw new ArgumentNullException("encoding");
        }

        // Any other length is rejected, for example a 31-byte array when the block size is 32.
        if (encoding.Length != parameterSet.GetBlockSize())
        {
            throw new ArgumentException("must have length", "encoding");
        }
        // Cloning here and in ToByteArray means later edits to the caller's array or to any
        // returned array leave the stored bytes unchanged.
        this.bytes = (byte[])encoding.Clone();
    }

    public static FixedLengthBlob FromEncoding(CipherSuite2 parameterSet, byte[] encoding)
    {
        return new FixedLengthBlob(parameterSet, encoding);
    }

    public byte[] CopyBytes()
    {
        return this.ToByteArray();
    }

    public override byte[] ToByteArray()
    {
        return (byte[])this.bytes.Clone();
    }

    private void SetBytes(byte[] value)
    {
        throw new NotSupportedException();
    }
}
