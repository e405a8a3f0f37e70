/*
 * Serializes a byte block with a length prefix that is either one byte or a 16-bit integer, chosen
 * by shortLength. ReadFrom and WriteTo use the same prefix layout.
 */
using System.IO;

internal class SizedByteBlock : OperandValue, IChecksummable
{
	internal SizedByteBlock()
	{
	}

	internal SizedByteBlock(byte[] data)
		: base(data)
	{
	}

	internal static SizedByteBlock ReadFrom(BinaryReader reader, bool shortLength)
	{
		byte[] data = reader.ReadBytes(shortLength ? ((int)reader.ReadByte()) : ((int)reader.ReadInt16()));
		return new SizedByteBlock(data);
	}

	public void WriteTo(BinaryWriter writer, bool shortLength)
	{
		if (shortLength)
		{
			writer.Write((byte)cdsw().Length);
		}
		else
		{
			writer.Write((short)cdsw().Length);
		}
		writer.Write(cdsw());
	}

	public int GetSerializedSize(bool shortLength)
	{
		if (shortLength)
		{
			// In short form an empty block is sized 0. Otherwise the prefix adds 1 or 2 bytes, so
			// 5 bytes give 6 in short form and 7 in long form.
			if (cdsw().Length == 0)
			{
				return 0;
			}
			return 1 + cdsw().Length;
		}
		return 2 + cdsw().Length;
	}
}
