/*
 * Decodes style, column-width and font bytes into workbook formats and fonts, and walks the avqo
 * buffer by copying or skipping fixed-size pieces. ReadCellFormat and ReadFormatFlags unpack
 * packed bytes into a CellFormat7: a style or pattern index, two single-bit flags, low flag bits
 * and thin borders. The Write and Skip methods advance the shared cursor avqm as they pass bytes
 * to a target. GetRecordInfo reads the type byte after that cursor.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class StyleRecordReader : FrameHeaderDecoder
{
	private Hashtable formatCache;

	internal StyleRecordReader(Workbook workbook, ControlProperties properties, int version)
		: base(workbook, properties, version)
	{
		this.formatCache = new Hashtable();
	}

	internal override void ApplyColumnWidths(EofTrackingReader reader)
	{
		// After amaz(reader, 4), alzv[0] and alzv[1] bound the columns and bytes 2–3 hold the
		// width.
		this.amaz(reader, 4);
		int width = BitConverter.ToUInt16(this.alzv, 2);
		// The width less a UnitConverter.lgi padding is divided by 256 and rounded to hundredths.
		// For example, 2816 with padding 256 gives 10.0. Results under 1 fall back to width * 100
		// / (256 + padding), which stays non-negative.
		double columnWidth = Math.Floor((double)(width - UnitConverter.lgi(this.alzb)) / 2.56 + 0.5) / 100.0;
		if (columnWidth < 1.0)
		{
			columnWidth = (double)(int)((double)width * 100.0 / (double)(256 + UnitConverter.lgi(this.alzb)) + 0.5) / 100.0;
		}
		// The column range is inclusive at both ends.
		for (int i = this.alzv[0]; i <= this.alzv[1]; i++)
		{
			this.axwc.aihl()[i].aarf(columnWidth);
		}
	}

	internal override int ReadCellFormat(byte[] data, int offset)
	{
		// The cache key packs bytes offset, offset+1 and offset+2, so a repeated combination reuses the stored
		// index.
		int key = data[offset] | (data[offset + 1] << 8) | (data[offset + 2] << 16);
		object cached = this.formatCache[key];
		if (cached != null)
		{
			return (int)cached;
		}
		// Index 63 maps straight to format 15 without building a format; any other index seeds a
		// new format from that style when the style exists.
		int index = data[offset] & 0x3F;
		if (index == 63)
		{
			index = 15;
		}
		else
		{
			CellFormat7 format = new CellFormat7(this.alzb);
			if (index < this.alzb.bcxe().afme())
			{
				format.bmjm(this.alzb.bcxe().afmd(index), (CopyContext)null);
				format.bmjm(true);
			}
			// Bits 6 and 7 of the first byte set two flags. The second byte's low two bits go to
			// amay and its low six bits give the pattern.
			format.bmkq((data[offset] & 0x40) != 0);
			format.bmkv((data[offset] & 0x80) != 0);
			offset++;
			int alignment = data[offset] & 3;
			alignment = this.amay(format, alignment);
			int pattern = data[offset] & 0x3F;
			this.amaz(format, pattern);
			offset++;
			// Third byte: bits 0–2 go into bmjg, and bits 3–6 add thin left, right, top and bottom
			// borders.
			int flags = data[offset] & 7;
			format.bmjg = 0;
			format.bmjg |= (byte)flags;
			if (format.bmkr() != Alignment8.General)
			{
				format.bmjl((BorderFlags3)32768);
				this.alzy = true;
			}
			if ((data[offset] & 8) != 0)
			{
				format.bmju()[BorderSide.LeftBorder].uvw(BorderStyle2.Thin);
			}
			if ((data[offset] & 0x10) != 0)
			{
				format.bmju()[BorderSide.RightBorder].uvw(BorderStyle2.Thin);
			}
			if ((data[offset] & 0x20) != 0)
			{
				format.bmju()[BorderSide.TopBorder].uvw(BorderStyle2.Thin);
			}
			if ((data[offset] & 0x40) != 0)
			{
				format.bmju()[BorderSide.BottomBorder].uvw(BorderStyle2.Thin);
			}
			// The result is cached under the three-byte key only after the lookup missed, so Add
			// never meets a duplicate key.
			index = this.alzb.bcxe().afmd(format);
		}
		this.formatCache.Add(key, index);
		return index;
	}

	internal override int ReadFormatFlags(CellFormat7 format, byte[] data)
	{
		// Same layout as ReadCellFormat at fixed offsets: byte 0 is alignment, byte 2 is pattern
		// and flags, byte 3 is flag bits and borders. alzy is cleared first, and bit 7 of byte 3
		// also sets bmis to 1 and black.
		int alignment = data[0];
		alignment = this.amay(format, alignment);
		int pattern = data[2] & 0x3F;
		this.amaz(format, pattern);
		format.bmkq((data[2] & 0x40) != 0);
		format.bmkv((data[2] & 0x80) != 0);
		int flags = 0;
		flags = data[3] & 7;
		this.alzy = false;
		format.bmjg = 0;
		format.bmjg |= (byte)flags;
		if (format.bmkr() != Alignment8.General)
		{
			format.bmjl((BorderFlags3)32768);
			this.alzy = true;
		}
		if ((data[3] & 8) != 0)
		{
			format.bmju()[BorderSide.LeftBorder].uvw(BorderStyle2.Thin);
		}
		if ((data[3] & 0x10) != 0)
		{
			format.bmju()[BorderSide.RightBorder].uvw(BorderStyle2.Thin);
		}
		if ((data[3] & 0x20) != 0)
		{
			format.bmju()[BorderSide.TopBorder].uvw(BorderStyle2.Thin);
		}
		if ((data[3] & 0x40) != 0)
		{
			format.bmju()[BorderSide.BottomBorder].uvw(BorderStyle2.Thin);
		}
		if ((data[3] & 0x80) != 0)
		{
			format.bmis = (BorderStyle4)1;
			format.bmjl(Color.Black);
		}
		return alignment;
	}

	internal override void ReadFontRecord(FontSpec font, byte[] data)
	{
		// A zero height leaves the font's height unchanged. Bit 0 of byte 2 picks weight 700 over
		// 400, and bits 1 and 3 set tig and tit. The name is read from offset 6, two pooled names
		// force weight 700, and a third forces tig.
		ushort height = BitConverter.ToUInt16(data, 0);
		if (height > 0)
		{
			font.thx = height;
		}
		font.tip((BorderFlags3)1);
		int flag = data[2] & 1;
		if (flag == 1)
		{
			font.thz = 700;
		}
		else
		{
			font.thz = 400;
		}
		flag = data[2] & 2;
		font.tig(flag != 0);
		flag = data[2] & 8;
		font.tit(flag != 0);
		this.alzx[0] = 6;
		font.tih(this.ambb(data, this.alzx));
		string name = font.tib;
		if (name == StringPool.Lookup(-187905667) || name == StringPool.Lookup(-187905705))
		{
			font.thz = 700;
			return;
		}
		if (name != StringPool.Lookup(-187905755))
		{
			return;
		}
		font.tig(true);
	}

	internal override void WriteFlags(bool extended, ByteBuffer5 target, ByteBuffer5 source)
	{
		// Copies 1 byte, or 5 when extended, and moves avqm to the last copied byte. It then
		// stores the 16-bit value there and target.pwc() in the next avqp pair.
		int length = ((!extended) ? 1 : 5);
		target.pwb(this.avqo, this.avqm, length);
		this.avqm += length - 1;
		this.avqq += 2;
		this.avqp[this.avqq] = BitConverter.ToInt16(this.avqo, this.avqm);
		this.avqp[this.avqq + 1] = target.pwc();
	}

	internal override void WriteShortInfo(ByteBuffer5 target, ByteBuffer5 source)
	{
		// Passes 3 bytes and then the value 2, but advances avqm by 8, so the remaining 5 source
		// bytes are skipped.
		target.pwb(this.avqo, this.avqm, 3);
		target.pwb(2);
		this.avqm += 8;
	}

	internal override void WriteFlagByte(ByteBuffer5 target, ByteBuffer5 source)
	{
		// Passes 4 bytes, advances past them, then appends the value 1.
		target.pwb(this.avqo, this.avqm, 4);
		this.avqm += 4;
		target.pwb(1);
	}

	internal override void SkipEightBytes(ByteBuffer5 target, ByteBuffer5 source)
	{
		this.avqm += 8;
	}

	internal override void SkipFourBytes(ByteBuffer5 target, ByteBuffer5 source)
	{
		this.avqm += 4;
	}

	internal override void WriteSevenByteBlock(ByteBuffer5 target, ByteBuffer5 source)
	{
		target.pwb(this.avqo, this.avqm, 7);
		this.avqm += 7;
	}

	internal override int[] GetRecordInfo()
	{
		// Types 2, 4 and 8 skip their record here and report length 0. Type 2 skips 4 bytes, type
		// 8 skips 3, and type 4 skips 6 plus twice the 16-bit count at avqm + 2, so a count of 5
		// skips 16. Type 16 reports 3 with kind 1, type 1 reports 3, and all others report 4, with
		// kind -1.
		int length = 3;
		int kind = -1;
		byte type = this.avqo[this.avqm + 1];
		switch (type)
		{
		case 1:
			length = 3;
			break;
		case 2:
			length = 4;
			this.avqm += length;
			length = 0;
			break;
		case 4:
			length = BitConverter.ToUInt16(this.avqo, this.avqm + 2) * 2 + 6;
			this.avqm += length;
			length = 0;
			break;
		case 8:
			length = 3;
			this.avqm += length;
			length = 0;
			break;
		default:
			switch (type)
			{
			case 16:
				length = 3;
				kind = 1;
				break;
			case 32:
				length = 4;
				break;
			case 64:
				length = 4;
				break;
			default:
				length = 4;
				break;
			}
			break;
		}
		return new int[2] { length, kind };
	}
}
