/*
 * Reads tagged fields until field number 0 appears. Field 1 is a length-prefixed entry parsed into
 * Key, Value, two Header2 blocks and a flag, field 10000 fills a new extension block, and unknown
 * fields are skipped by wire type.
 */
using Aspose.Cells.GridDesktop;

sealed class RecordPayload
{
	internal string Key;
	internal string Value;
	internal Header2 FirstBlock;
	internal bool IsFlagged;
	internal Header2 SecondBlock;
	internal ExtensionBlock2 Extension;

	internal void ReadMessage(ByteReader2 reader)
	{
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
				default:
				{
					reader.SkipField(token.wireType);
					break;
				}
				case 0:
				{
					return;
				}
				case 1:
				{
					// A repeated field 1 overwrites earlier values, so the last one wins.
					ReadEntry(reader);
					break;
				}
				case 10000:
				{
					Extension = new ExtensionBlock2();
					Extension.nhk(reader);
					break;
				}
			}
		}
	}

	private void ReadEntry(ByteReader2 reader)
	{
		// Consumes the length prefix; its value is not used here.
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
				case 0:
				{
					return;
				}
				default:
				{
					reader.SkipField(token.wireType);
					break;
				}
				case 1:
				{
					Key = reader.ReadString();
					break;
				}
				case 2:
				{
					Value = reader.ReadString();
					break;
				}
				case 3:
				{
					FirstBlock = Header2.Read(reader);
					break;
				}
				case 4:
				{
					IsFlagged = reader.ReadBool();
					break;
				}
				case 5:
				{
					SecondBlock = Header2.Read(reader);
					break;
				}
			}
		}
	}
}
