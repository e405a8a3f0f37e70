/*
 * Reads a length-prefixed message of up to five unsigned varint fields into a ProtocolHeader.
 */
using Aspose.Cells.GridDesktop;

#region ProtocolHeader

internal sealed class ProtocolHeader
{
	internal uint FirstValue;
	internal uint SecondValue;
	internal uint ThirdValue;
	internal uint FourthValue;
	internal uint FifthValue;

	internal static ProtocolHeader Read(ByteReader2 reader)
	{
		ProtocolHeader header = new ProtocolHeader();
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
				// Field number 0 ends the message. Absent fields stay 0, a repeated field keeps
				// its last value, and unknown numbers are skipped by their wire type.
				case 0:
					return header;
				case 1:
					header.FirstValue = reader.ReadVarUInt32();
					break;
				case 2:
					header.SecondValue = reader.ReadVarUInt32();
					break;
				case 3:
					header.ThirdValue = reader.ReadVarUInt32();
					break;
				case 4:
					header.FourthValue = reader.ReadVarUInt32();
					break;
				case 5:
					header.FifthValue = reader.ReadVarUInt32();
					break;
				default:
					reader.SkipField(token.wireType);
					break;
			}
		}
	}
}

#endregion
