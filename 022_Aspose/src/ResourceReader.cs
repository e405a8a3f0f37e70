using System;

/// <summary>
/// Reads the header and payload of a resource table.
/// </summary>
internal sealed class ResourceReader : ContentWriterBase
{
	/// <summary>
	/// The underlying reader.
	/// </summary>
	private BinaryReaderAdapter reader;

	/// <summary>
	/// The code table.
	/// </summary>
	private readonly CodeTableReader codeTable;

	/// <summary>
	/// The values read from the payload.
	/// </summary>
	private readonly DoubleSeriesAccessor values;

	/// <summary>
	/// Initializes a new instance of the <see cref="ResourceReader"/> class.
	/// </summary>
	/// <param name="fontReader">The font reader.</param>
	internal ResourceReader(FontReader fontReader)
	{
		this.reader = new BinaryReaderAdapter(fontReader);
		this.ReadHeader();
		this.reader.CreateCursor();
		this.codeTable = this.reader.CreateCursor();
		StreamBuffer buffer = new StreamBuffer(this.codeTable.GetPayload());
		this.values = new DoubleSeriesAccessor(buffer.acsq());
	}

	internal override void WriteContent(BigEndianWriter2 writer)
	{
		throw new NotImplementedException(StringTable.DecodeString(2109714639));
	}

	/// <summary>
	/// Gets a value indicating whether values are present.
	/// </summary>
	internal bool HasLayerData() => !(this.values.Doubles() == null);

	/// <summary>
	/// Reads the header fields.
	/// </summary>
	private void ReadHeader()
	{
		this.reader.ReadInt16();
		this.reader.ReadInt16();
		this.reader.ReadInt16();
		this.reader.PeekInt16();
	}
}
