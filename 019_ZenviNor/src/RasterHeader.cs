/*
 * Holds an image header's dimensions, colour mode, data size, bit depth, plane count, flags and
 * checksum on top of the base revision, format and extension values. WriteBody serialises them in
 * a fixed order. Equality compares all of them, while the hash mixes only this class's fields.
 */
using System;
using System.IO;

internal sealed class RasterHeader : BinaryRecord13
{
	private int width;

	private int height;

	private BitmapCompression2 colorMode;

	private uint dataSize;

	private int bitDepth;

	private int planeCount;

	private uint flags;

	private uint checksum;

	internal int GetWidth()
	{
		return this.width;
	}

	internal void SetWidth(int value)
	{
		// Zero and negative widths throw ArgumentException.
		if (value <= 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922805634));
		}
		this.width = value;
	}

	internal int GetHeight()
	{
		return this.height;
	}

	internal void SetHeight(int value)
	{
		// Only zero is rejected here; negative heights are stored.
		if (value == 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922805669));
		}
		this.height = value;
	}

	internal BitmapCompression2 GetColorMode()
	{
		return this.colorMode;
	}

	internal void SetColorMode(BitmapCompression2 value)
	{
		this.colorMode = value;
	}

	internal uint GetDataSize()
	{
		return this.dataSize;
	}

	internal void SetDataSize(uint value)
	{
		this.dataSize = value;
	}

	internal int GetBitDepth()
	{
		return this.bitDepth;
	}

	internal void SetBitDepth(int value)
	{
		this.bitDepth = value;
	}

	internal int GetPlaneCount()
	{
		return this.planeCount;
	}

	internal void SetPlaneCount(int value)
	{
		this.planeCount = value;
	}

	internal uint GetFlags()
	{
		return this.flags;
	}

	internal void SetFlags(uint value)
	{
		this.flags = value;
	}

	internal uint GetChecksum()
	{
		return this.checksum;
	}

	internal void SetChecksum(uint value)
	{
		this.checksum = value;
	}

	internal override void WriteBody(BinaryWriter a)
	{
		// Field order here is the byte layout written; reordering it changes the output format.
		a.Write(GetRevision());
		a.Write(width);
		a.Write(height);
		a.Write(GetFormat());
		// Extension is narrowed to two bytes, and colour mode is written as four.
		a.Write((ushort)GetExtension());
		a.Write((uint)colorMode);
		a.Write(dataSize);
		a.Write(bitDepth);
		a.Write(planeCount);
		a.Write(flags);
		a.Write(checksum);
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-922805704);
		// Nine slots: the base text followed by the eight fields of this class.
		object[] array = new object[9];
		array[0] = base.ToString();
		array[1] = this.width;
		array[2] = this.height;
		array[3] = this.colorMode;
		array[4] = this.dataSize;
		array[5] = this.bitDepth;
		array[6] = this.planeCount;
		array[7] = this.flags;
		array[8] = this.checksum;
		return string.Format(format, array);
	}

	protected bool ContentEquals(RasterHeader a)
	{
		if (this.width != a.width || this.height != a.height)
		{
			return false;
		}
		// Base format, extension and revision join the comparison, so headers that differ only
		// there are unequal.
		if (colorMode == a.colorMode && dataSize == a.dataSize && bitDepth == a.bitDepth && planeCount == a.planeCount && flags == a.flags && checksum == a.checksum && GetFormat() == a.GetFormat() && GetExtension() == a.GetExtension())
		{
			return GetRevision() == a.GetRevision();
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
		return ContentEquals((RasterHeader)obj);
	}

	public override int GetHashCode()
	{
		int result = (this.width * 397 ^ this.height) * 397;
		// Base fields stay out of the hash: equal headers still hash alike, while headers that
		// differ only in base fields collide.
		return (((((result ^ (int)this.colorMode) * 397 ^ (int)this.dataSize) * 397 ^ this.bitDepth) * 397 ^ this.planeCount) * 397 ^ (int)this.flags) * 397 ^ (int)this.checksum;
	}
}
