/*
 * Attribute that carries a byte payload. The single-byte constructor wraps its value in a
 * one-element array, while the array constructor stores the caller's array as given.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[Marker]
internal sealed class DataTagAttribute : System.Attribute
{
    public readonly byte[] Data;
    public DataTagAttribute(byte data)
    {
        Data = new byte[] { data };
    }
    public DataTagAttribute(byte[] data)
    {
        Data = data;
    }
}
