/*
 * Supplies SerializerBase with a new array of four default long arguments on each call, and
 * encodes strings through the base XorEncode with 30.
 */
using System.Collections.Generic;

internal sealed class KeyProvider2 : SerializerBase<KeyProvider2>
{
    protected override long[] GetDefaultArguments()
    {
        List<long> list = new List<long>
        {
            0L,
            0L,
            0L,
            0L
        };
        return list.ToArray();
    }

    internal override byte[] EncodeString(string a)
    {
        return SerializerBase<KeyProvider2>.XorEncode(30, a);
    }
}
