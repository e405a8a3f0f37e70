/*
 * Attribute carrying a byte array marker. It is built from either one byte or a whole array, and
 * may be applied at most once per target.
 */
using System;
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
[ExtensionMarker]
internal sealed class ByteMarkerAttribute : Attribute
{
	public readonly byte[] markerBytes;

	public ByteMarkerAttribute(byte value)
	{
		markerBytes = new byte[1] { value };
	}

	public ByteMarkerAttribute(byte[] values)
	{
		// Keeps the caller's array reference rather than a copy, so later changes to that array
		// show through.
		markerBytes = values;
	}
}
