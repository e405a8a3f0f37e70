/*
 * Serializes JPEG marker segments from an ImageLayout, sending each byte through layout.bowd.ddvv
 * and reporting problems through layout.daxj. The public methods follow a stream's marker order: a
 * file header (SOI plus optional APP0 and APP14), a frame header (quantization tables, then an SOF
 * variant), one WriteScanData per scan, then EOI. WriteTableSegments instead produces a
 * tables-only stream between SOI and EOI. Quantization and Huffman tables carry a sent flag that
 * is set once they are written, so later calls skip them. lastRestartInterval keeps the last DRI
 * value so a restart segment goes out only when the interval changes.
 */
using System;

internal sealed class JpegHeaderWriter
{
	public JpegHeaderWriter(ImageLayout d)
	{
		this.layout = d;
	}

	public void WriteFileHeader()
	{
		this.WriteMarker(nhz.Soi);
		// This reset means the first scan writes a DRI segment only for a nonzero restart
		// interval.
		this.lastRestartInterval = 0;
		if (this.layout.boxi)
		{
			this.WriteJfifMarker();
		}
		if (this.layout.boxo)
		{
			this.WriteAdobeMarker();
		}
	}

	public void WriteFrameHeader()
	{
		// num becomes nonzero if any component's quantization table needs 16-bit entries, which
		// rules out a baseline frame.
		int num = 0;
		for (int i = 0; i < this.layout.bown; i++)
		{
			num += this.WriteQuantizationTable(this.layout.bpab()[i].SpaceAfter());
		}
		bool flag;
		// flag marks a baseline frame, which needs boxa and boxr clear, bowm and boyh both 8,
		// every component's table indices no higher than 1, and 8-bit quantization tables. Without
		// flag, Sof1 is used.
		if (this.layout.boxa || this.layout.boxr || this.layout.bowm != 8 || this.layout.boyh != 8)
		{
			flag = false;
		}
		else
		{
			flag = true;
			for (int j = 0; j < this.layout.bown; j++)
			{
				if (this.layout.bpab()[j].LineSpacing() > 1 || this.layout.bpab()[j].Alignment() > 1)
				{
					flag = false;
				}
			}
			// Sixteen-bit tables turn an otherwise baseline frame into Sof1 and report
			// SixteenBitTables via daxj.
			if (num != 0 && flag)
			{
				flag = false;
				this.layout.daxj(0, ErrorCode4.SixteenBitTables);
			}
		}
		// boxa picks the arithmetic SOF codes (Sof10 with boxr, else Sof9); without boxa, boxr
		// picks Sof2.
		if (this.layout.boxa)
		{
			if (this.layout.boxr)
			{
				this.WriteStartOfFrame(nhz.Sof10);
			}
			else
			{
				this.WriteStartOfFrame(nhz.Sof9);
			}
		}
		else if (this.layout.boxr)
		{
			this.WriteStartOfFrame(nhz.Sof2);
		}
		else if (flag)
		{
			this.WriteStartOfFrame(nhz.Sof0);
		}
		else
		{
			this.WriteStartOfFrame(nhz.Sof1);
		}
		if (this.layout.boxp != jse.None)
		{
			this.WriteColorTransform();
		}
		// A progressive frame whose boyh is not 8 is followed by a component-less SOS.
		if (this.layout.boxr && this.layout.boyh != 8)
		{
			this.WritePseudoScanHeader();
		}
	}

	public void WriteScanData()
	{
		// With boxa set, only the DAC segment is written here, and the method returns before the
		// DRI and SOS steps.
		if (this.layout.boxa)
		{
			this.WriteArithmeticConditioning();
			return;
		}
		for (int i = 0; i < this.layout.boxx; i++)
		{
			ParagraphFormat4 component = this.layout.bpab()[this.layout.boxy[i]];
			// DC tables are written only when boyd and boyf are both 0, and AC tables only when
			// boye is nonzero. WriteScanHeader uses the same conditions to fill its table
			// selectors.
			if (this.layout.boyd == 0 && this.layout.boyf == 0)
			{
				this.WriteHuffmanTable(component.LineSpacing(), false);
			}
			if (this.layout.boye != 0)
			{
				this.WriteHuffmanTable(component.Alignment(), true);
			}
		}
		if (this.layout.boxg != this.lastRestartInterval)
		{
			this.WriteRestartInterval();
			this.lastRestartInterval = this.layout.boxg;
		}
		this.WriteScanHeader();
	}

	public void WriteEndOfImage()
	{
		this.WriteMarker(nhz.Eoi);
	}

	public void WriteTableSegments()
	{
		this.WriteMarker(nhz.Soi);
		for (int i = 0; i < 4; i++)
		{
			if (this.layout.bowq[i] != null)
			{
				this.WriteQuantizationTable(i);
			}
		}
		for (int j = 0; j < 4; j++)
		{
			if (this.layout.bows[j] != null)
			{
				this.WriteHuffmanTable(j, false);
			}
			if (this.layout.bowt[j] != null)
			{
				this.WriteHuffmanTable(j, true);
			}
		}
		this.WriteMarker(nhz.Eoi);
	}

	public void WriteSegment(int marker, int length)
	{
		// The length word holds length + 2, so any length above 65533 would not fit in 16 bits.
		if (length > 65533)
		{
			this.layout.daxj(ErrorCode4.BadLength);
		}
		this.WriteMarker((nhz)marker);
		this.WriteWord(length + 2);
	}

	public void WriteByte(byte d)
	{
		this.EmitByte((int)d);
	}

	private void WriteScanHeader()
	{
		this.WriteMarker(nhz.Sos);
		// The length counts itself (2), the component count (1), two bytes per component and the
		// three trailing bytes; three components give 12.
		this.WriteWord(2 * this.layout.boxx + 2 + 1 + 3);
		this.EmitByte(this.layout.boxx);
		for (int i = 0; i < this.layout.boxx; i++)
		{
			int num = this.layout.boxy[i];
			ParagraphFormat4 component = this.layout.bpab()[num];
			this.EmitByte(component.FirstLineIndent());
			int num2 = (this.layout.boyd == 0 && this.layout.boyf == 0) ? component.LineSpacing() : 0;
			int num3 = (this.layout.boye != 0) ? component.Alignment() : 0;
			// The high nibble selects the DC table and the low nibble the AC table; an unused
			// selector is written as 0.
			this.EmitByte((num2 << 4) + num3);
		}
		this.EmitByte(this.layout.boyd);
		this.EmitByte(this.layout.boye);
		// boyf goes in the high nibble and boyg in the low nibble of the final byte.
		this.EmitByte((this.layout.boyf << 4) + this.layout.boyg);
	}

	private void WriteColorTransform()
	{
		// Only SubtractGreen with at least three components (bozg()) is supported; any other
		// setting reports ConversionNotImplemented.
		if (this.layout.boxp != jse.SubtractGreen || this.layout.bozg() < 3)
		{
			this.layout.daxj(ErrorCode4.ConversionNotImplemented);
		}
		this.WriteMarker(nhz.Jpg8);
		// The value 24 covers the length word plus the 22 payload bytes that follow; component
		// identifiers are written in the order 1, 0, 2.
		this.WriteWord(24);
		this.EmitByte(13);
		this.WriteWord(255);
		this.EmitByte(3);
		this.EmitByte(this.layout.bpab()[1].FirstLineIndent());
		this.EmitByte(this.layout.bpab()[0].FirstLineIndent());
		this.EmitByte(this.layout.bpab()[2].FirstLineIndent());
		this.EmitByte(128);
		this.WriteWord(0);
		this.WriteWord(0);
		this.EmitByte(0);
		this.WriteWord(1);
		this.WriteWord(0);
		this.EmitByte(0);
		this.WriteWord(1);
		this.WriteWord(0);
	}

	private void WriteStartOfFrame(nhz d)
	{
		this.WriteMarker(d);
		// The length is 8 fixed bytes plus 3 per component, so three components give 17.
		this.WriteWord(3 * this.layout.bown + 2 + 5 + 1);
		if (this.layout.bowl > 65535 || this.layout.bowk > 65535)
		{
			this.layout.daxj(ErrorCode4.ImageTooBig, new object[]
			{
				65535
			});
		}
		this.EmitByte(this.layout.bowm);
		// bowl fills the first 16-bit dimension slot and bowk the second, each limited to 65535 by
		// the check above.
		this.WriteWord(this.layout.bowl);
		this.WriteWord(this.layout.bowk);
		this.EmitByte(this.layout.bown);
		for (int i = 0; i < this.layout.bown; i++)
		{
			ParagraphFormat4 component = this.layout.bpab()[i];
			this.EmitByte(component.FirstLineIndent());
			// RightIndent supplies the high nibble and SpaceBefore the low nibble of the sampling
			// byte. SpaceAfter names the quantization table, which is the same index
			// WriteFrameHeader passes to WriteQuantizationTable.
			this.EmitByte((component.RightIndent() << 4) + component.SpaceBefore());
			this.EmitByte(component.SpaceAfter());
		}
	}

	private void WriteAdobeMarker()
	{
		this.WriteMarker(nhz.App14);
		// The value 14 counts the length word, five identifier bytes, three 16-bit words and the
		// closing transform byte. That byte is 1 for YCbCr, 2 for Ycck and 0 for any other bowo.
		this.WriteWord(14);
		this.EmitByte(65);
		this.EmitByte(100);
		this.EmitByte(111);
		this.EmitByte(98);
		this.EmitByte(101);
		this.WriteWord(100);
		this.WriteWord(0);
		this.WriteWord(0);
		switch (this.layout.bowo)
		{
		case ggs.YCbCr:
			this.EmitByte(1);
			return;
		case ggs.Ycck:
			this.EmitByte(2);
			return;
		default:
			this.EmitByte(0);
			return;
		}
	}

	private void WriteRestartInterval()
	{
		this.WriteMarker(nhz.Dri);
		this.WriteWord(4);
		this.WriteWord(this.layout.boxg);
	}

	private void WriteHuffmanTable(int index, bool isAc)
	{
		tjf table = this.layout.bows[index];
		if (isAc)
		{
			table = this.layout.bowt[index];
			// AC tables come from bowt with the index offset by 16, so table class and number
			// share one byte; DC tables come from bows unchanged.
			index += 16;
		}
		if (table == null)
		{
			this.layout.daxj(ErrorCode4.NoHuffmanTable, new object[]
			{
				index
			});
		}
		// A table whose eetn() is already true is skipped; the call eetl(true) afterwards marks
		// this table as written.
		if (!table.eetn())
		{
			this.WriteMarker(nhz.Dht);
			int num = 0;
			for (int i = 1; i <= 16; i++)
			{
				num += (int)table.eetl()[i];
			}
			// The length is 2 for the length word, 1 for the index byte, 16 for the counts, plus
			// the symbol total; counts sit at eetl()[1..16] and symbols at eetm()[0..num).
			this.WriteWord(num + 2 + 1 + 16);
			this.EmitByte(index);
			for (int j = 1; j <= 16; j++)
			{
				this.EmitByte((int)table.eetl()[j]);
			}
			for (int k = 0; k < num; k++)
			{
				this.EmitByte((int)table.eetm()[k]);
			}
			table.eetl(true);
		}
	}

	private int WriteQuantizationTable(int d)
	{
		ScratchBuffer table = this.layout.bowq[d];
		if (table == null)
		{
			this.layout.daxj(ErrorCode4.NoQuantTable, new object[]
			{
				d
			});
		}
		int num = 0;
		// Entries are read through the boyi ordering for positions 0..boyj, and any value above
		// 255 forces 16-bit precision (num = 1).
		for (int i = 0; i <= (int)this.layout.boyj; i++)
		{
			if ((int)table.Buffer[(int)this.layout.boyi[i]] > 255)
			{
				num = 1;
			}
		}
		if (!table.GetFlag())
		{
			this.WriteMarker(nhz.Dqt);
			// For boyj = 63 this gives 131 with 16-bit entries (2 length + 1 header + 128) and 67
			// with 8-bit entries.
			this.WriteWord((num != 0) ? ((int)(this.layout.boyj * 2) + 2 + 1 + 2) : ((int)this.layout.boyj + 1 + 1 + 2));
			this.EmitByte(d + (num << 4));
			for (int j = 0; j <= (int)this.layout.boyj; j++)
			{
				int num2 = (int)table.Buffer[(int)this.layout.boyi[j]];
				if (num != 0)
				{
					this.EmitByte(num2 >> 8);
				}
				this.EmitByte(num2 & 255);
			}
			table.SetFlag(true);
		}
		// The precision is returned even when the table was already sent, so WriteFrameHeader's
		// baseline test still sees it.
		return num;
	}

	private void WriteArithmeticConditioning()
	{
		// These arrays mark which DC and AC conditioning slots the scan uses, so a slot shared by
		// several components is written once.
		byte[] array = new byte[16];
		byte[] array2 = new byte[16];
		for (int i = 0; i < this.layout.boxx; i++)
		{
			ParagraphFormat4 component = this.layout.bpab()[this.layout.boxy[i]];
			if (this.layout.boyd == 0 && this.layout.boyf == 0)
			{
				array[component.LineSpacing()] = 1;
			}
			if (this.layout.boye != 0)
			{
				array2[component.Alignment()] = 1;
			}
		}
		int num = 0;
		for (int j = 0; j < 16; j++)
		{
			num += (int)(array[j] + array2[j]);
		}
		if (num != 0)
		{
			this.WriteMarker(nhz.Dac);
			// Each entry takes two bytes, plus 2 for the length word.
			this.WriteWord(num * 2 + 2);
			for (int k = 0; k < 16; k++)
			{
				if (array[k] != 0)
				{
					this.EmitByte(k);
					// DC slot k packs bowu[k] in the low nibble and bowv[k] in the high nibble; AC
					// slots are written as k + 16 with boww[k].
					this.EmitByte((int)(this.layout.bowu[k] + (this.layout.bowv[k] << 4)));
				}
				if (array2[k] != 0)
				{
					this.EmitByte(k + 16);
					this.EmitByte((int)this.layout.boww[k]);
				}
			}
		}
	}

	private void WritePseudoScanHeader()
	{
		this.WriteMarker(nhz.Sos);
		this.WriteWord(6);
		this.EmitByte(0);
		this.EmitByte(0);
		// The spectral end is boyh * boyh - 1; for example, boyh = 4 gives 15.
		this.EmitByte((int)(this.layout.boyh * this.layout.boyh - 1));
		this.EmitByte(0);
	}

	private void WriteJfifMarker()
	{
		this.WriteMarker(nhz.App0);
		// The value 16 is the length word plus 14 payload bytes: five identifier bytes, version
		// bytes boxj and boxk, unit byte boxl, density words boxm and boxn, and a zero thumbnail
		// size.
		this.WriteWord(16);
		this.EmitByte(74);
		this.EmitByte(70);
		this.EmitByte(73);
		this.EmitByte(70);
		this.EmitByte(0);
		this.EmitByte((int)this.layout.boxj);
		this.EmitByte((int)this.layout.boxk);
		this.EmitByte((int)this.layout.boxl);
		this.WriteWord((int)this.layout.boxm);
		this.WriteWord((int)this.layout.boxn);
		this.EmitByte(0);
		this.EmitByte(0);
	}

	private void WriteMarker(nhz d)
	{
		this.EmitByte(255);
		this.EmitByte((int)d);
	}

	private void WriteWord(int d)
	{
		// Words are big-endian, high byte first, and only the low 16 bits of d are written.
		this.EmitByte(d >> 8 & 255);
		this.EmitByte(d & 255);
	}

	private void EmitByte(int d)
	{
		// A false result from bowd.ddvv is reported as CannotSuspend.
		if (!this.layout.bowd.ddvv(d))
		{
			this.layout.daxj(ErrorCode4.CannotSuspend);
		}
	}

	private ImageLayout layout;

	private int lastRestartInterval;
}
