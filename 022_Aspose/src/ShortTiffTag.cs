using System;

using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// TIFF tag that holds signed 16-bit values.
/// </summary>
internal sealed class ShortTiffTag : TiffTagBase
{
	private short[] values;

	/// <summary>
	/// Both constructors leave the values null until they are set.
	/// </summary>
	public ShortTiffTag(TiffTags tagId) : base((ushort)tagId)
	{
	}

	public ShortTiffTag(ushort tagId) : base(tagId)
	{
	}

	/// <summary>
	/// Gets the values.
	/// </summary>
	public short[] GetValues()
	{
		return this.values;
	}

	/// <summary>
	/// Sets the values.
	/// </summary>
	public void SetValues(short[] value)
	{
		this.values = value;
	}

	/// <summary>
	/// Gets the values as an array.
	/// </summary>
	public override Array GetData()
	{
		return this.values;
	}

	/// <summary>
	/// Gets the size of one value in bytes.
	/// </summary>
	public override uint GetElementSize()
	{
		return 2u;
	}

	public override TiffDataTypes TagType
	{
		get
		{
			return TiffDataTypes.Sshort;
		}
	}

	public override object Value
	{
		get
		{
			return this.values;
		}

		set
		{
			// Null is accepted and clears the values; other non-short arrays throw.
			if (value != null && !(value is short[]))
			{
				throw new ArgumentException(StringTable.DecodeString(2109699756));
			}

			this.values = value as short[];
		}
	}

	public override long WriteAdditionalData(TiffStreamWriter dataStream)
	{
		if (dataStream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109699832));
		}

		long written = 0L;
		long count = this.values.LongLength;
		// Up to two shorts fit in the four-byte entry and are written inline, so nothing extra is
		// written here.
		if (count > 2L)
		{
			dataStream.WriteSShortArray(this.values);
			written = count * 2L;
		}

		return written;
	}

	protected override void ReadData(TiffStreamReader dataStream, long position, long count)
	{
		// Two or fewer values are read from the entry itself; more are read at the offset it
		// holds.
		if (count <= 2L)
		{
			this.values = dataStream.ReadSShortArray(position, count);
			return;
		}

		long dataOffset = dataStream.ReadULong(position);
		// When the data would run past the stream end, the values stay unchanged.
		if (dataOffset + count * 2L <= dataStream.Length)
		{
			this.values = dataStream.ReadSShortArray(dataOffset, count);
		}
	}

	protected override TiffDataType CreateInstance()
	{
		return new ShortTiffTag(this.TagId);
	}

	protected override void CopyInstanceData(TiffDataType tiffDataType)
	{
		((ShortTiffTag)tiffDataType).values = ArrayHelper.CloneShorts(this.values);
		base.CopyInstanceData(tiffDataType);
	}

	/// <summary>
	/// Writes the values inline, padded to four bytes.
	/// </summary>
	protected override void WriteData(TiffStreamWriter dataStream)
	{
		dataStream.WriteSShortArray(this.values);
		long size = 2L * this.values.LongLength;
		// Pads to four bytes; one value writes two zero bytes, two values none.
		dataStream.Write(new byte[4L - size]);
	}
}
