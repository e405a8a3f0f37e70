/*
 * Reads a cell's border records from tagged-field data and applies each border segment to the
 * renderer's worksheet as a styled CellRange4. ReadCellBorders gets a reader from the session, and
 * ReadBorderLists sorts the header entries into four per-side lists. ApplyBorders then walks those
 * lists in the order top, bottom, left, right. For each entry, ApplyBorder opens a second reader,
 * ReadBorderRange collects one segment's fields, and ApplyRange builds the range and sets its
 * style.
 */
using System.Collections.Generic;

internal sealed class BorderReader
{
	/// <summary>
	/// Header entries collected per side by ReadBorderLists; this class adds to them but never
	/// clears them.
	/// </summary>
	internal List<Header2> LeftBorders;

	internal List<Header2> RightBorders;

	internal List<Header2> TopBorders;

	internal List<Header2> BottomBorders;

	private Session session;

	private ItemRenderer renderer;

	internal BorderReader(ItemRenderer a)
	{
		renderer = a;
		session = a.bkhu;
		LeftBorders = new List<Header2>();
		RightBorders = new List<Header2>();
		TopBorders = new List<Header2>();
		BottomBorders = new List<Header2>();
	}

	internal void ReadCellBorders(Header2 a, CellRef2 b)
	{
		// A null reader means the border data could not be opened, and it is turned into an IO
		// FormulaException at once.
		ByteReader2 reader = session.agmh(a.amug, BorderFlags2.CellBorders, b, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		// Every ApplyBorders call receives the cell the session reports after agmh, not the
		// argument b.
		CellRef2 cell = session.agmg;
		ReadBorderLists(reader);
		ApplyBorders(BorderSide.TopBorder, TopBorders, cell);
		ApplyBorders(BorderSide.BottomBorder, BottomBorders, cell);
		ApplyBorders(BorderSide.LeftBorder, LeftBorders, cell);
		ApplyBorders(BorderSide.RightBorder, RightBorders, cell);
	}

	private void ReadBorderLists(ByteReader2 a)
	{
		// Field 0 ends the message. Fields 1–3 and unknown fields are skipped by wire type so the
		// reader stays aligned. Fields 4–7 each add one header to the left, right, top or bottom
		// list.
		while (true)
		{
			ReadToken token = a.ReadTagWire();
			switch (token.fieldNumber)
			{
			default:
				a.SkipField(token.wireType);
				break;
			case 0:
				return;
			case 1:
			case 2:
			case 3:
				a.SkipField(token.wireType);
				break;
			case 4:
				LeftBorders.Add(Header2.Read(a));
				break;
			case 5:
				RightBorders.Add(Header2.Read(a));
				break;
			case 6:
				TopBorders.Add(Header2.Read(a));
				break;
			case 7:
				BottomBorders.Add(Header2.Read(a));
				break;
			}
		}
	}

	private void ApplyBorders(BorderSide a, List<Header2> b, CellRef2 e)
	{
		foreach (Header2 item in b)
		{
			ApplyBorder(a, item, e);
		}
	}

	private void ApplyBorder(BorderSide a, Header2 b, CellRef2 e)
	{
		ByteReader2 reader = session.agmh(b.amug, BorderFlags2.BorderColors, e, true);
		if (reader == null)
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
		_ = session.agmg;
		// Keeps the latest field-1 value, and each field-2 range uses whatever was read last. If
		// no field 1 comes first, the range is applied with 0.
		int num = 0;
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return;
			case 1:
				num = reader.ReadVarInt32();
				break;
			case 2:
				ReadBorderRange(reader, a, num);
				break;
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}

	private void ReadBorderRange(ByteReader2 a, BorderSide b, int e)
	{
		int id = 0;
		int num = 0;
		BorderInfo2 info = null;
		// Nothing is applied until the end tag (field 0), so id, num and info may arrive in any
		// order. A missing field keeps its default of 0 or null.
		a.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = a.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				ApplyRange(b, e, id, num, info);
				return;
			case 1:
				id = a.ReadVarInt32();
				break;
			case 2:
				num = a.ReadVarInt32();
				break;
			case 3:
				info = BorderInfo2.beld(a);
				break;
			default:
				a.SkipField(token.wireType);
				break;
			}
		}
	}

	private void ApplyRange(BorderSide a, int b, int e, int g, BorderInfo2 r)
	{
		// A segment with no info, or with style None, draws nothing.
		if (r == null)
		{
			return;
		}
		BorderStyle2 style = r.beld();
		if (style == BorderStyle2.None)
		{
			return;
		}
		Worksheet2 sheet = renderer.bkhv.opj();
		CellRange4 cellBorderRange = null;
		// Left and right sides build CellRange4(e, b, g, 1), with the segment id first and the
		// span g on the first axis. When renderer.bkit is set, the id is shifted by one.
		if (a == BorderSide.LeftBorder || a == BorderSide.RightBorder)
		{
			if (renderer.bkit)
			{
				e++;
			}
			cellBorderRange = new CellRange4(e, b, g, 1, sheet);
		}
		else if (a == BorderSide.TopBorder || a == BorderSide.BottomBorder)
		{
			// Top and bottom put the outer field-1 value first and run the span on the second
			// axis. Example: b=3, e=5, g=4 gives CellRange4(3, 5, 1, 4), or (4, 5, 1, 4) with bkit
			// set.
			if (renderer.bkit)
			{
				b++;
			}
			cellBorderRange = new CellRange4(b, e, 1, g, sheet);
		}
		if (cellBorderRange != null)
		{
			cellBorderRange.arlx(a, style, r.bela);
		}
	}
}
