/*
 * Abstract base for a transform from bytes to bytes; GetKey throws InvalidOperationException
 * unless a subclass overrides it.
 */
using System;

internal abstract class BinaryTransform : TransformBase, IDigestProvider, ValueNode
{
    public abstract byte[] Compute(byte[] input);

    public virtual BytePair GetKey()
    {
        throw new InvalidOperationException(StringPool.Lookup(-188383113));
    }
}
