/*
 * Writes a FormatRecord to a stream and returns false at the first failed write, or when the
 * stream is null or the element is not a FormatRecord. The first and second index are written one
 * byte each, with more bytes added as their width bits require. Most optional field groups are
 * written only when their bit is set in both indices; the two index-table groups check only the
 * first index. A reader has to test the same bits in the same order.
 */
using System.IO;

internal sealed class StreamValidator : BinaryWriterBase2
{
	public override bool Read(Stream stream, StyledElement element)
	{
		if (stream == null)
		{
			return false;
		}
		FormatRecord record = element as FormatRecord;
		if (record == null)
		{
			return false;
		}
		if (!base.WriteNode(stream, element))
		{
			return false;
		}
		// The low bytes of both indices come first. For example, a first index of 0x8081 writes
		// 0x81, then its 0x80 bit adds 0x80, and its 0x8000 bit adds 0x00.
		if (!base.WriteByte(stream, (byte)record.GetFirstIndex()))
		{
			return false;
		}
		if (!base.WriteByte(stream, (byte)record.GetSecondIndex()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & 0x80) != 0)
		{
			if (!base.WriteByte(stream, (byte)(record.GetFirstIndex() >> 8)))
			{
				return false;
			}
			if (!base.WriteByte(stream, (byte)(record.GetSecondIndex() >> 8)))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & 0x8000) != 0)
		{
			if (!base.WriteByte(stream, (byte)(record.GetFirstIndex() >> 16)))
			{
				return false;
			}
			if (!base.WriteByte(stream, (byte)(record.GetSecondIndex() >> 16)))
			{
				return false;
			}
		}
		// Masking with both indices means a group is written only when its bit is set in each of
		// them. For example, 0x03 and 0x01 give 0x01, so the label is written but weight X is not.
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 1) != 0)
		{
			// The label length goes out as one byte before the ASCII text, so only lengths up to
			// 255 fit.
			if (!base.WriteByte(stream, (byte)record.GetLabel().Length))
			{
				return false;
			}
			if (!base.WriteAscii(stream, record.GetLabel(), null))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 2) != 0)
		{
			if (!base.WriteSingle(stream, record.GetWeightX()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagA()))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 4) != 0)
		{
			if (!base.WriteSingle(stream, record.GetWeightY()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagB()))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 8) != 0 && !base.WriteByte(stream, record.GetFlagF()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x10) != 0 && !base.WriteSingle(stream, record.GetWeightZ()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x20) != 0 && !base.WriteSingle(stream, record.GetOffsetX()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x40) != 0 && !base.WriteSingle(stream, record.GetOffsetY()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x100) != 0)
		{
			if (!base.WriteSingle(stream, record.GetOffsetZ()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagC()))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x200) != 0 && !base.WriteSingle(stream, record.GetScaleX()))
		{
			return false;
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x10000) != 0)
		{
			if (!base.WriteSingle(stream, record.GetScaleY()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagD()))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & record.GetSecondIndex() & 0x200000) != 0 && !base.WriteByte(stream, record.GetFlagE()))
		{
			return false;
		}
		// The first two entries of the table share one byte: entry 0 in the low nibble and entry 1
		// in the high nibble. For example, [3, 5] becomes 0x53; tables with fewer than two entries
		// skip the whole group.
		if ((record.GetFirstIndex() & 0x100000) != 0 && record.GetIndexTableA().Length > 1)
		{
			if (!base.WriteByte(stream, (byte)(record.GetIndexTableA()[0] & 0xF | (record.GetIndexTableA()[1] & 0xF) << 4)))
			{
				return false;
			}
			if (!base.WriteSingle(stream, record.GetScaleZ()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagG()))
			{
				return false;
			}
		}
		if ((record.GetFirstIndex() & 0x400000) != 0 && record.GetIndexTableB().Length > 1)
		{
			if (!base.WriteByte(stream, (byte)(record.GetIndexTableB()[0] & 0xF | (record.GetIndexTableB()[1] & 0xF) << 4)))
			{
				return false;
			}
			if (!base.WriteSingle(stream, record.GetTolerance()))
			{
				return false;
			}
			if (!base.WriteByte(stream, record.GetFlagH()))
			{
				return false;
			}
		}
		return true;
	}
}
