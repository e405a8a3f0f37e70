/*
 * A decoration key made from two integers under the IntPair tag; equality is the base key's
 * comparison.
 */
using System;

internal sealed class IntPairKey : DecorationKey, IEquatable<IntPairKey>
{
    public IntPairKey(int rpKey, int pKey)
        : base(SignatureTag.IntPair, rpKey, pKey)
    {
    }

    public bool Equals(IntPairKey obj)
    {
        return base.Equals(obj);
    }
}
