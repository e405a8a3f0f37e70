/// <summary>
/// Holds a TIFF tag of signed 32-bit integers (Slong, four bytes each) as an int array. The base
/// TIFF tag code reads, writes and clones the tag through these overrides. Value accepts only null
/// or an int[], and cloning passes the array through ArrayHelper.CloneInts before the base copy.
/// </summary>
internal sealed class SignedLongArrayTag : TiffTagBase
{
	private int[] values;

	public SignedLongArrayTag(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags tagId) : base((ushort)tagId)
	{
	}

	public SignedLongArrayTag(ushort tagId) : base(tagId)
	{
	}

	public int[] GetValues()
	{
		return this.values;
	}

	public void SetValues(int[] newValues)
	{
		this.values = newValues;
	}

	public override System.Array Values
	{
		get
		{
			return this.values;
		}
	}

	public override uint ElementSize
	{
		get
		{
			return 4u;
		}
	}

	public override Aspose.PSD.FileFormats.Tiff.Enums.TiffDataTypes TagType
	{
		get
		{
			return Aspose.PSD.FileFormats.Tiff.Enums.TiffDataTypes.Slong;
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
			if (value != null && !(value is int[]))
			{
				throw new System.ArgumentException(StringTable.DecodeString(2109699935));
			}
			this.values = (value as int[]);
		}
	}

	public override long WriteAdditionalData(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamWriter writer)
	{
		if (writer == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109699945));
		}
		long written = 0L;
		long longLength = ((System.Array)this.values).LongLength;
		// Only more than one value goes to the additional-data area. The return is the byte count
		// written, so 3 values give 12 and a single value returns 0.
		if (longLength > 1L)
		{
			writer.WriteSLongArray(this.values);
			written = 4L * longLength;
		}
		return written;
	}

	protected override void ReadData(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long position, long count)
	{
		// A single value is read at position itself. Otherwise position holds an offset, and the
		// read is skipped, leaving values unchanged, when offset + count × 4 passes the end of the
		// stream.
		if (count == 1L)
		{
			this.values = reader.ReadSLongArray(position, 1L);
			return;
		}
		long offset = reader.ReadULong(position);
		if (offset + count * 4L <= reader.Length)
		{
			this.values = reader.ReadSLongArray(offset, count);
		}
	}

	protected override Aspose.PSD.FileFormats.Tiff.TiffDataType CreateInstance()
	{
		return new SignedLongArrayTag(base.TagId);
	}

	protected override void CopyInstanceData(Aspose.PSD.FileFormats.Tiff.TiffDataType tag)
	{
		((SignedLongArrayTag)tag).values = ArrayHelper.CloneInts(this.values);
		base.CopyInstanceData(tag);
	}

	protected override void WriteInlineValue(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamWriter writer)
	{
		writer.WriteSLongArray(this.values);
		long written = 4L * ((System.Array)this.values).LongLength;
		// Pads the four-byte inline slot: one value leaves 0 padding bytes, and none leaves 4.
		writer.Write(new byte[4L - written]);
	}
}
