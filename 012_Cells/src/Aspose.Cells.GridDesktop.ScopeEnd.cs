/*
 * Builds records of kind 4177 whose body starts with a short header. Byte 0 holds a type or kind;
 * byte 1 is 2 when formula or extra bytes follow from offset 6, and otherwise mostly 1. Most
 * writers fill payload for the base class to emit, while WriteEntry writes type, size and body
 * straight to the sink. WriteRecordSet emits one main record and then entries 1, 2 and 3 in that
 * order.
 */
using System;

sealed class ScopeEnd : PayloadRecord
{
	internal ScopeEnd()
	{
		base.SetKind(4177);
	}
	internal void WriteEmptyHeader()
	{
		base.SetSize(8);
		this.payload = new byte[8];
		this.payload[1] = 1;
		this.payload[2] = 1;
	}
	internal void WriteHeaderWithType(int type)
	{
		base.SetSize(8);
		this.payload = new byte[8];
		this.payload[0] = (byte)type;
		this.payload[1] = 1;
	}
	internal void WriteHeaderOnly()
	{
		base.SetSize(8);
		this.payload = new byte[8];
		this.payload[1] = 1;
	}
	internal void WriteBytes(byte[] data, bool isPlain)
	{
		if (data == null)
		{
			base.SetSize(8);
			this.payload = new byte[8];
			this.payload[1] = 1;
			return;
		}
		// Data starts at offset 6, so the size is its length plus 6; isPlain picks flag 1 or 2.
		base.SetSize((short)(data.Length + 6));
		this.payload = new byte[(int)base.GetSize()];
		this.payload[1] = (byte)(isPlain ? 1 : 2);
		Array.Copy(data, 0, this.payload, 6, data.Length);
	}
	internal void WriteFlags(BoxEntity box, Workbook3 workbook, byte[] extra)
	{
		base.SetSize(6);
		// The body is 6 header bytes plus either the extra bytes or two spare bytes.
		if (extra != null && extra.Length != 0)
		{
			base.SetSize((short)(base.GetSize() + extra.Length));
		}
		else
		{
			base.SetSize((short)(base.GetSize() + 2));
		}
		this.payload = new byte[(int)base.GetSize()];
		this.payload[1] = 1;
		// Offsets 2 and 4 are set only when qcy() is false or qco() is true. A nonempty qct()
		// stores qcx(); otherwise a positive qcx() stores qcw(); and if neither applies, qco()
		// writes 9.
		if (!box.qcy() || box.qco())
		{
			if (!string.IsNullOrEmpty(box.qct()))
			{
				this.payload[2] = 1;
				Array.Copy(BitConverter.GetBytes((ushort)box.qcx()), 0, this.payload, 4, 2);
			}
			else
			{
				if (box.qcx() > 0)
				{
					this.payload[2] = 1;
					Array.Copy(BitConverter.GetBytes(box.qcw()), 0, this.payload, 4, 2);
				}
			}
			if (box.qco() && this.payload[2] != 1)
			{
				this.payload[2] = 1;
				this.payload[4] = 9;
			}
		}
		if (extra != null && extra.Length != 0)
		{
			this.payload[1] = 2;
			Array.Copy(extra, 0, this.payload, 6, extra.Length);
		}
	}
	internal void WriteRecord(ChartItem item, ElementSpec spec, Workbook3 workbook, int index, ByteSink2 sink)
	{
		CellExpression expression = spec.avtl;
		string text = (expression != null) ? expression.GetFirstString() : null;
		// A missing or empty expression still writes a bare header record, but an expression with
		// neither formula nor text writes nothing at all.
		if (expression == null || expression.IsEmpty())
		{
			base.SetSize(8);
			this.payload = new byte[8];
			this.payload[1] = 1;
			this.Write(sink);
			return;
		}
		if (!expression.HasFormula())
		{
			if (text == null)
			{
				return;
			}
			base.SetSize(8);
			this.payload = new byte[8];
			this.payload[1] = 1;
			this.Write(sink);
			// The string record goes right after its header record in the sink.
			this.WriteString(text, sink);
			return;
		}
		else
		{
			byte[] formulaBytes = expression.formulaBytes;
			base.SetSize((short)(6 + formulaBytes.Length));
			this.payload = new byte[(int)base.GetSize()];
			this.payload[1] = 2;
			Array.Copy(formulaBytes, 0, this.payload, 6, formulaBytes.Length);
			this.Write(sink);
			this.WriteString(text, sink);
			return;
		}
	}
	internal void WriteEntry(byte kind, CellExpression expression, int index, ByteSink2 sink, int reference)
	{
		sink.bucd(4177);
		// A null expression writes an 8-byte body whose second byte is 0 for kind 2 and 1
		// otherwise.
		if (expression == null)
		{
			sink.bucd(8);
			sink.bucc(kind);
			if (kind == 2)
			{
				sink.bucc((byte)0);
			}
			else
			{
				sink.bucc((byte)1);
			}
			sink.bucd(0);
			sink.bucc(0);
			return;
		}
		ContentType contentType = expression.GetContentType();
		if (contentType == ContentType.CELLS)
		{
			byte[] formulaBytes = expression.formulaBytes;
			sink.bucc((short)(formulaBytes.Length + 6));
			sink.bucc(kind);
			sink.bucc((byte)2);
			// Only kind 1 stores the reference value ahead of the formula bytes.
			if (kind == 1)
			{
				sink.bucd(0);
				sink.bucc((short)reference);
			}
			else
			{
				sink.bucc(0);
			}
			sink.bucc(formulaBytes);
			return;
		}
		// Content types other than cells and none are rejected with a FormulaException.
		if (contentType != ContentType.NONE)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056137));
		}
		sink.bucd(8);
		sink.bucc(kind);
		sink.bucc((byte)1);
		sink.bucd(0);
		sink.bucc(0);
	}
	internal void WriteRecordSet(ChartItem item, ElementSpec spec, Workbook3 workbook, int index, ByteSink2 sink)
	{
		this.WriteRecord(item, spec, workbook, index, sink);
		this.WriteEntry(1, spec.avvi(), index, sink, spec.avtr);
		this.WriteEntry(2, spec.avvm(), index, sink, 0);
		// Entry 3 takes avvo()'s expression only when IsLineBreak(avvy()) holds; otherwise a
		// null-expression entry still keeps the three-entry sequence.
		if (CheckHelper.IsLineBreak(spec.avvy()))
		{
			this.WriteEntry(3, spec.avvo(), index, sink, 0);
			return;
		}
		this.WriteEntry(3, null, index, sink, 0);
	}
	private void WriteString(string text, ByteSink2 sink)
	{
		new StringRecord(text).Write(sink);
	}
}
