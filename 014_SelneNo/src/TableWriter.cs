/// <summary>
/// Reads an offset-indexed table from the stream.
/// </summary>
internal sealed class TableWriter
{
	/// <summary>
	/// Represents the source reader.
	/// </summary>
	private BinaryStreamReader2 reader;

	/// <summary>
	/// Initializes a new instance of the <see cref="TableWriter"/> class.
	/// </summary>
	/// <param name="reader">The reader.</param>
	public TableWriter(BinaryStreamReader2 reader)
	{
		this.reader = reader;
	}

	/// <summary>
	/// Fills the table from the stream.
	/// </summary>
	/// <param name="table">The table.</param>
	internal void WriteTable(Corner table)
	{
		table.SetStart(this.reader.GetPosition());
		table.SetCount(this.reader.ReadUInt16Alternate());
		if (table.GetCount() > 0)
		{
			table.SetOffsetSize(this.reader.ReadUnsignedByte());
			table.SetOffsets(new int[table.GetCount() + 1]);
			int i;
			for (i = 0; i <= table.GetCount(); i++)
			{
				table.GetOffsets()[i] = this.reader.ReadBigEndianInt(table.GetOffsetSize());
			}

			int lastOffset = table.GetOffsets()[table.GetOffsets().Length - 1];
			int dataLength = lastOffset - 1;
			if (dataLength < 0)
			{
				throw new System.IO.InvalidDataException();
			}

			using (System.IO.MemoryStream data = new System.IO.MemoryStream())
			{
				for (int j = 0; j < dataLength; j++)
				{
					data.WriteByte(this.reader.ReadByte());
				}

				table.SetData(data.ToArray());
			}
		}

		table.SetEnd(this.reader.GetPosition() - 1L);
	}
}
