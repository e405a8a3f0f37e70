/*
 * Attribute that holds a byte array: the single-byte constructor wraps its byte in a one-element
 * array, and the array constructor keeps the array reference it is given.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[MarkerAttribute2]
internal sealed class ByteArrayAttribute : Attribute
{
	public readonly byte[] Bytes;

	public ByteArrayAttribute(byte singleByte)
	{
		this.Bytes = new byte[] { singleByte };
	}

	public ByteArrayAttribute(byte[] multiByte)
	{
		this.Bytes = multiByte;
	}
}
