/*
 * Holds header values for an image file. The signature and header size setters each accept one
 * fixed value and throw otherwise; the other setters store what they get. Equals compares every
 * field and GetHashCode mixes every field, with null references matching each other and hashing as
 * 0.
 */
using System;

internal sealed class DicomFileInfo : ShallowCloneable
{
	private uint signature;

	private uint headerSize;

	private uint timestamp;

	private CharSet2 colorSpace;

	private FontPitch compressionMethod;

	private ThreeSlotKey pixelFormat;

	private int width;

	private int height;

	private int resolution;

	private string description;

	internal uint GetSignature()
	{
		return this.signature;
	}

	internal void SetSignature(uint value)
	{
		// Any other value throws ArgumentOutOfRangeException and leaves the field unchanged, so an
		// instance that is never set keeps 0.
		if (value != 1347637059u)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922805026));
		}
		this.signature = value;
	}

	internal uint GetHeaderSize()
	{
		return this.headerSize;
	}

	internal void SetHeaderSize(uint value)
	{
		// Only 1024 passes; anything else throws before the field is written.
		if (value != 1024u)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922805085));
		}
		this.headerSize = value;
	}

	internal uint GetTimestamp()
	{
		return this.timestamp;
	}

	internal void SetTimestamp(uint value)
	{
		this.timestamp = value;
	}

	internal CharSet2 GetColorSpace()
	{
		return this.colorSpace;
	}

	internal void SetColorSpace(CharSet2 value)
	{
		this.colorSpace = value;
	}

	internal FontPitch GetCompressionMethod()
	{
		return this.compressionMethod;
	}

	internal void SetCompressionMethod(FontPitch value)
	{
		this.compressionMethod = value;
	}

	internal ThreeSlotKey GetPixelFormat()
	{
		return this.pixelFormat;
	}

	internal void SetPixelFormat(ThreeSlotKey value)
	{
		this.pixelFormat = value;
	}

	internal int GetWidth()
	{
		return this.width;
	}

	internal void SetWidth(int value)
	{
		this.width = value;
	}

	internal int GetHeight()
	{
		return this.height;
	}

	internal void SetHeight(int value)
	{
		this.height = value;
	}

	internal int GetResolution()
	{
		return this.resolution;
	}

	internal void SetResolution(int value)
	{
		this.resolution = value;
	}

	internal string GetDescription()
	{
		return this.description;
	}

	internal void SetDescription(string value)
	{
		this.description = value;
	}

	protected bool ContentEquals(DicomFileInfo other)
	{
		// The two validated fields are checked first; a mismatch there ends the comparison.
		if (this.signature != other.signature || this.headerSize != other.headerSize)
		{
			return false;
		}
		// pixelFormat uses object.Equals, so two nulls match; description uses ordinal
		// string.Equals, which also matches two nulls.
		if (timestamp == other.timestamp && colorSpace == other.colorSpace && compressionMethod == other.compressionMethod && object.Equals(pixelFormat, other.pixelFormat) && width == other.width && height == other.height && resolution == other.resolution)
		{
			return string.Equals(description, other.description);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ContentEquals((DicomFileInfo)obj);
	}

	public override int GetHashCode()
	{
		// Unsigned products wrap in the default unchecked context; the enum fields are cast to
		// uint before mixing.
		uint result = (this.signature * 397u ^ this.headerSize) * 397u;
		result = (((result ^ this.timestamp) * 397u ^ (uint)this.colorSpace) * 397u ^ (uint)this.compressionMethod) * 397u;
		// A null pixel format or description contributes 0, consistent with Equals treating two
		// nulls as equal.
		int pixelFormatHash = this.pixelFormat != null ? this.pixelFormat.GetHashCode() : 0;
		return (((((int)result ^ pixelFormatHash) * 397 ^ this.width) * 397 ^ this.height) * 397 ^ this.resolution) * 397 ^ (this.description != null ? this.description.GetHashCode() : 0);
	}
}
