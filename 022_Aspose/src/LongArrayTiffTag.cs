using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents the LONG type tag values.
/// </summary>
internal sealed class LongArrayTiffTag : TiffTagBase
{
	/// <summary>
	/// Defines the tag value.
	/// </summary>
	private uint[] values;

	/// <summary>
	/// Initializes a new instance of the <see cref="LongArrayTiffTag" /> class.
	/// </summary>
	/// <param name="tagId">Tag ID.</param>
	public LongArrayTiffTag(TiffTags tagId) : base((ushort)tagId)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LongArrayTiffTag" /> class.
	/// </summary>
	/// <param name="tagId">Tag ID.</param>
	public LongArrayTiffTag(ushort tagId) : base(tagId)
	{
	}

	/// <summary>
	/// Gets the tag's values.
	/// </summary>
	public uint[] GetValues()
	{
		return values;
	}

	/// <summary>
	/// Sets the tag's values.
	/// </summary>
	public void SetValues(uint[] newValues)
	{
		values = newValues;
	}

	/// <summary>
	/// Gets the tag's values as an array.
	/// </summary>
	public override System.Array GetValueArray()
	{
		return values;
	}

	/// <summary>
	/// Gets the number of bytes that is used to represent the value.
	/// </summary>
	public override uint GetElementSize()
	{
		return 4u;
	}

	/// <summary>
	/// Gets tag's type.
	/// </summary>
	/// <value>Returns <see cref="TiffDataTypes.Long" />.</value>
	public override TiffDataTypes TagType => TiffDataTypes.Long;

	/// <summary>
	/// Gets or sets the tag's value.
	/// </summary>
	/// <value>
	/// An array of <see cref="uint" /> values.
	/// </value>
	public override object Value
	{
		get
		{
			return values;
		}
		set
		{
			// Only uint[] or null is accepted; a single uint is rejected despite the message.
			if (value != null && !(value is uint[]))
			{
				throw new System.ArgumentException("Invalid data type. Must be uint or uint[].");
			}
			values = value as uint[];
		}
	}

	/// <summary>
	/// Writes additional data to the stream if needed and returns count of additional bytes
	/// that were written.
	/// </summary>
	/// <param name="writer">Writer object.</param>
	/// <returns>
	/// Count of additional bytes that were written.
	/// </returns>
	public override long WriteAdditionalData(TiffStreamWriter writer)
	{
		if (writer == null)
		{
			throw new System.ArgumentNullException("writer");
		}
		long result = 0L;
		long length = values.LongLength;
		// A single value is written inline, so only arrays of two or more go out as extra data, at
		// four bytes each. Example: 3 values give 12 bytes.
		if (length > 1)
		{
			writer.WriteULongArray(values);
			result = (long)(length * 4);
		}
		return result;
	}

	/// <summary>
	/// Reads the data from stream.
	/// </summary>
	/// <param name="reader">Reader object using for data reading.</param>
	/// <param name="offset">Offset in the stream.</param>
	/// <param name="count">Count of the items.</param>
	protected override void ReadData(TiffStreamReader reader, long offset, long count)
	{
		// A single value sits inline at the offset; for more, the offset holds a pointer to the
		// data.
		if (count == 1)
		{
			values = reader.ReadULongArray(offset, 1L);
			return;
		}
		long dataOffset = reader.ReadULong(offset);
		// Data that would run past the stream end is skipped and values stays as before.
		if (dataOffset + count * 4 <= reader.Length)
		{
			values = reader.ReadULongArray(dataOffset, count);
		}
	}

	/// <summary>
	/// Creates the new instance of the class.
	/// </summary>
	/// <returns>
	/// Returns the new <see cref="LongArrayTiffTag" /> instance.
	/// </returns>
	protected override Aspose.PSD.FileFormats.Tiff.TiffDataType CreateInstance()
	{
		return new LongArrayTiffTag(TagId);
	}

	/// <summary>
	/// Copies tag's data to instance provided as the method's parameter.
	/// </summary>
	/// <param name="instance">The <see cref="LongArrayTiffTag" /> instance to copy data to.</param>
	protected override void CopyInstanceData(Aspose.PSD.FileFormats.Tiff.TiffDataType instance)
	{
		((LongArrayTiffTag)instance).values = ArrayHelper.CloneUInts(values);
		base.CopyInstanceData(instance);
	}

	/// <summary>
	/// Saves tag' data to stream.
	/// </summary>
	/// <param name="writer">TiffStreamWriter object</param>
	protected override void WriteValueData(TiffStreamWriter writer)
	{
		writer.WriteULongArray(values);
		// Pads the inline field to four bytes; with one value this writes zero bytes.
		writer.Write(new byte[4 - values.Length * 4]);
	}
}
