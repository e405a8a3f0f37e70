/*
 * Keeps a raw byte array and turns it into image objects on request: CreateEncoder wraps the bytes
 * in a new MemoryStream, opens it through Canvas2.OpenStream and casts the result to RasterImage3,
 * and CreateDecoder wraps that result in a WrappedByteSource. Equality, hashing and GetKind all
 * read the same array, so they depend on its contents and not on the object's identity.
 */
using System.IO;

#nullable disable
internal sealed class BinaryBlob : CodecBase2
{
	private byte[] data;

	internal byte[] GetBytes()
	{
		return data;
	}

	internal void SetBytes(byte[] value)
	{
		data = value;
	}

	internal override RasterImage3 CreateEncoder()
	{
		return (RasterImage3)Canvas2.OpenStream(new MemoryStream(GetBytes()));
	}

	internal override ImageLoaderBase CreateDecoder()
	{
		return new WrappedByteSource(CreateEncoder());
	}

	public override byte[] ToBytes()
	{
		return GetBytes();
	}

	private bool BytesEqual(BinaryBlob other)
	{
		return TextLayout2.ArraysEqual<byte>(GetBytes(), other.GetBytes());
	}

	public override bool Equals(object a)
	{
		if (a == null)
		{
			return false;
		}
		if (this != a)
		{
			return a is BinaryBlob && BytesEqual((BinaryBlob)a);
		}
		return true;
	}

	public override int GetHashCode()
	{
		if (GetBytes() == null)
		{
			return 0;
		}
		int hash = 17;
		// The hash is 17 and is folded with each byte as hash·31+byte, so the array's contents
		// decide it. For example, bytes {1,2} give (17·31+1)·31+2 = 16370.
		foreach (byte value in GetBytes())
		{
			// Unchecked arithmetic lets long arrays wrap around instead of throwing
			// OverflowException.
			hash = unchecked(hash * 31 + value);
		}
		return hash;
	}

	/// <summary>
	/// Reports the byte count, and 0 when no array has been set.
	/// </summary>
	internal override int GetKind()
	{
		if (GetBytes() == null)
		{
			return 0;
		}
		return GetBytes().Length;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923730972), GetBytes());
	}
}
