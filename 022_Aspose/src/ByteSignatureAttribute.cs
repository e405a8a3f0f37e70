/*
 * Attribute carrying a byte signature. The single-byte constructor wraps its value in a
 * one-element array, and the array constructor keeps the reference it is given.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[MarkerAttribute2]
internal sealed class ByteSignatureAttribute : Attribute
{
    public readonly byte[] Signature;

    public ByteSignatureAttribute(byte value)
    {
        Signature = new byte[] { value };
    }

    public ByteSignatureAttribute(byte[] signature)
    {
        Signature = signature;
    }
}
