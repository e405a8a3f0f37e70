/*
 * Attribute that attaches a raw byte array to the element it marks, at most once per element and
 * not inherited by derived types.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[Exclude]
internal sealed class BinaryPayloadAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly byte[] payload;

    public BinaryPayloadAttribute(byte symbol)
    {
        payload = new byte[1] { symbol };
    }

    public BinaryPayloadAttribute(byte[] symbol)
    {
        // Keeps the caller's array reference, so later writes to that array show through payload.
        payload = symbol;
    }
}
