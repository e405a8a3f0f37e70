/*
 * Writes a WrapperEntryHandler to a stream as a binary record and returns false at the first write
 * that fails, or at once for a null stream or another object type. The record holds the base node,
 * the coordinates, an owner byte, and a length-prefixed label whose encoding that byte selects. A
 * flag byte follows, then optional blocks chosen by its bits and by each brush's own flag word.
 * The order of the writes is the layout of the record.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RecordWriter17 : BinaryWriterBase2
{
	public override bool Read(Stream stream, StyledElement baseObj)
	{
		if (stream == null)
		{
			return false;
		}
		WrapperEntryHandler entry;
		if ((entry = (baseObj as WrapperEntryHandler)) == null)
		{
			return false;
		}
		if (!this.WriteNode(stream, baseObj))
		{
			return false;
		}
		if (!this.WriteFloatArray(stream, entry.GetCoordinates()))
		{
			return false;
		}
		if (!this.WriteByte(stream, (byte)entry.GetOwner()))
		{
			return false;
		}
		// The label length uses a variable prefix. Up to 253 it is one byte. From 254 to 65535 it
		// is the marker byte 254 followed by a 16-bit length, so 300 becomes 254 then 300.
		// Anything longer is marker 255 followed by a 32-bit length. The prefix counts characters,
		// not encoded bytes.
		if (entry.GetLabel().Length > 65535)
		{
			if (!this.WriteByte(stream, byte.MaxValue))
			{
				return false;
			}
			if (!this.WriteUInt32(stream, (uint)entry.GetLabel().Length))
			{
				return false;
			}
		}
		else if (entry.GetLabel().Length > 253)
		{
			if (!this.WriteByte(stream, 254))
			{
				return false;
			}
			if (!this.WriteUInt16(stream, (ushort)entry.GetLabel().Length))
			{
				return false;
			}
		}
		else if (!this.WriteByte(stream, (byte)entry.GetLabel().Length))
		{
			return false;
		}
		byte[] array;
		// Owner 5 selects little-endian UTF-16 and owner 6 selects UTF-32; every other owner value
		// writes the label as ASCII.
		if ((int)entry.GetOwner() != 5)
		{
			if ((int)entry.GetOwner() != 6)
			{
				array = Encoding.ASCII.GetBytes(entry.GetLabel());
			}
			else
			{
				array = Encoding.UTF32.GetBytes(entry.GetLabel());
			}
		}
		else
		{
			array = Encoding.Unicode.GetBytes(entry.GetLabel());
		}
		if (!this.WriteBytes(stream, array))
		{
			return false;
		}
		if (!this.WriteByte(stream, (byte)entry.GetTransform()))
		{
			return false;
		}
		// Bit 1 of the flag byte adds the alpha byte, the mode byte and the weights array.
		if ((entry.GetTransform() & (nky)1) != 0)
		{
			if (!this.WriteByte(stream, entry.GetAlpha()))
			{
				return false;
			}
			if (!this.WriteByte(stream, entry.GetMode()))
			{
				return false;
			}
			if (!this.WriteFloatArray(stream, entry.GetWeights()))
			{
				return false;
			}
		}
		// Bit 2 adds a brush count followed by one block per brush. If the count exceeds the brush
		// array length, writing throws partway through the record.
		if ((entry.GetTransform() & (nky)2) != 0)
		{
			if (!this.WriteUInt32(stream, entry.GetColor()))
			{
				return false;
			}
			for (int i = 0; i < entry.GetColor(); i++)
			{
				if (entry.GetBrushes().Length == i)
				{
					throw new Exception(ResourceStrings2.GetString(-923392760));
				}
				if (!this.WriteUInt16(stream, entry.GetBrushes()[i].ebvf()))
				{
					return false;
				}
				// Each brush flag bit adds its own fields. Bit 1 adds a length-prefixed ASCII
				// string, and bits 2 and 4 each add a float followed by a byte.
				if ((entry.GetBrushes()[i].ebvf() & 1) != 0)
				{
					if (!this.WriteUInt32(stream, (uint)entry.GetBrushes()[i].ebut().Length))
					{
						return false;
					}
					if (!this.WriteAscii(stream, entry.GetBrushes()[i].ebut(), null))
					{
						return false;
					}
				}
				if ((entry.GetBrushes()[i].ebvf() & 2) != 0)
				{
					if (!this.WriteSingle(stream, entry.GetBrushes()[i].ebuv()))
					{
						return false;
					}
					if (!this.WriteByte(stream, entry.GetBrushes()[i].ebvj()))
					{
						return false;
					}
				}
				if ((entry.GetBrushes()[i].ebvf() & 4) != 0)
				{
					if (!this.WriteSingle(stream, entry.GetBrushes()[i].ebux()))
					{
						return false;
					}
					if (!this.WriteByte(stream, entry.GetBrushes()[i].ebvl()))
					{
						return false;
					}
				}
				// Bits 32, 128 and 64 each add one float, written in that order rather than in bit
				// order.
				if ((entry.GetBrushes()[i].ebvf() & 32) != 0 && !this.WriteSingle(stream, entry.GetBrushes()[i].ebuz()))
				{
					return false;
				}
				if ((entry.GetBrushes()[i].ebvf() & 128) != 0 && !this.WriteSingle(stream, entry.GetBrushes()[i].ebvb()))
				{
					return false;
				}
				if ((entry.GetBrushes()[i].ebvf() & 64) != 0 && !this.WriteSingle(stream, entry.GetBrushes()[i].ebvd()))
				{
					return false;
				}
			}
		}
		return true;
	}
}
