/*
 * Builds a fixed-layout binary record that stores a cell's text alignment, orientation and shrink
 * flag, an optional image block, and the font runs across the cell's text. The constructor sets up
 * an 18-byte payload. BuildFormatSegments may grow that payload for the image, packs the alignment
 * bits into byte 0, and writes the text length and run-table size at offsets 10 and 12. It returns
 * the runs for the caller to emit, or null when the text is empty.
 */
using System;
using System.Collections;

internal sealed class CellFormatRecord : PayloadRecord
{
	internal CellFormatRecord()
	{
		this.SetKind(438);
		this.SetSize(18);
		this.payload = new byte[18];
		this.payload[1] = 2;
	}

	/// <summary>
	/// Each returned RangeSegment gives the start position of a run and its font. The list always
	/// ends with a segment at length, so consecutive entries bound each run.
	/// </summary>
	internal ArrayList BuildFormatSegments(CellData cellData, StyledText text, int fontIndex, ushort length)
	{
		TextBodyProperties properties = text.ExtraState;
		bool flag = false;
		// Only the listed ShapeKind4 values cause the image block to be appended; any other kind
		// leaves the payload at 18 bytes.
		if (cellData.ImageBytes != null)
		{
			ShapeKind4 kind = cellData.GetKind();
			switch (kind)
			{
			case ShapeKind4.Solid:
			case ShapeKind4.Gray50:
			case ShapeKind4.Gray75:
			case ShapeKind4.Gray25:
			case ShapeKind4.VertStripe:
			case ShapeKind4.DiagCross:
			case ShapeKind4.Custom:
				flag = true;
				break;
			}
		}
		if (flag)
		{
			// The block is a 6-byte header plus the image bytes, padded to an even size. For
			// example, a 5-byte image gives 11, rounded to 12, so the size grows from 18 to 30.
			int num = 6 + cellData.ImageBytes.Length;
			bool createExtra = num % 2 != 0;
			if (createExtra)
			{
				int num2 = num + 1;
				num = num2;
			}
			this.SetSize((short)(this.GetSize() + (short)num));
			// The payload is reallocated here; every byte written before this point, including
			// payload[1] = 2 from the constructor, is carried over.
			byte[] grown = new byte[(int)this.GetSize()];
			Array.Copy(this.payload, grown, this.payload.Length);
			this.payload = grown;
			Array.Copy(BitConverter.GetBytes((ushort)num), 0, this.payload, 16, 2);
			Array.Copy(BitConverter.GetBytes((ushort)cellData.ImageBytes.Length), 0, this.payload, 18, 2);
			Array.Copy(BitConverter.GetBytes(174200844), 0, this.payload, 20, 4);
			Array.Copy(cellData.ImageBytes, 0, this.payload, 24, cellData.ImageBytes.Length);
			if (createExtra)
			{
				// The padding byte is filled from the image's fourth byte, so an odd-sized block
				// needs an image of at least four bytes.
				this.payload[this.payload.Length - 1] = cellData.ImageBytes[3];
			}
		}
		this.payload[4] = text.Flags;
		Alignment8 alignment = cellData.GetTextFrame().GetHorizontalAlignment();
		// The horizontal code goes into the low bits of byte 0 and the vertical code into the high
		// bits. Both are ORed into the same byte, and any unlisted value falls back to Left or
		// Top.
		switch (alignment)
		{
		case Alignment8.Left:
			this.payload[0] |= 2;
			break;
		case Alignment8.Center:
			this.payload[0] |= 4;
			break;
		case Alignment8.Right:
			this.payload[0] |= 6;
			break;
		case Alignment8.Justify:
			this.payload[0] |= 8;
			break;
		case Alignment8.Distributed:
			this.payload[0] |= 14;
			break;
		default:
			this.payload[0] |= 2;
			break;
		}
		alignment = properties.GetVerticalAlignment();
		switch (alignment)
		{
		case Alignment8.Top:
			this.payload[0] |= 16;
			break;
		case Alignment8.Center:
			this.payload[0] |= 32;
			break;
		case Alignment8.Bottom:
			this.payload[0] |= 48;
			break;
		case Alignment8.Justify:
			this.payload[0] |= 64;
			break;
		case Alignment8.Distributed:
			this.payload[0] |= 112;
			break;
		default:
			this.payload[0] |= 16;
			break;
		}
		switch (properties.GetVerticalText())
		{
		case FillStyle3.Left:
			this.payload[2] = 3;
			break;
		case FillStyle3.Center:
			this.payload[2] = 2;
			break;
		case FillStyle3.Right:
			this.payload[2] = 1;
			break;
		}
		if (!properties.GetShrinkOnOverflow())
		{
			this.payload[1] = 0;
		}
		// Empty text writes a zero run-table size and the font index at offset 14, and no runs are
		// built.
		if (length == 0)
		{
			Array.Copy(BitConverter.GetBytes((int)length), 0, this.payload, 10, 2);
			Array.Copy(BitConverter.GetBytes(0), 0, this.payload, 12, 2);
			Array.Copy(BitConverter.GetBytes(fontIndex), 0, this.payload, 14, 2);
			return null;
		}
		ArrayList arrayList = new ArrayList();
		ArrayList arrayList2 = text.GetLayoutCells(cellData);
		RangeSegment segment;
		if (arrayList2 != null && arrayList2.Count != 0)
		{
			// num3 marks the end of the text already covered. Gaps before a cell get the default
			// font, and cells wholly inside the covered part are skipped. For example, with length
			// 10 and one cell at row 2 spanning 3, the starts are 0, 2, 5 and 10.
			int num3 = 0;
			foreach (object obj in arrayList2)
			{
				LayoutCell cell = (LayoutCell)obj;
				if (cell.GetRow() >= num3)
				{
					if (cell.GetRow() > num3)
					{
						segment = default(RangeSegment);
						segment.Position = num3;
						segment.FontIndex = fontIndex;
						arrayList.Add(segment);
					}
					segment = default(RangeSegment);
					segment.Position = cell.GetRow();
					if (cell.GetPresenter() == null)
					{
						segment.FontIndex = fontIndex;
					}
					else
					{
						segment.FontIndex = cell.GetFormatter().GetFontIndex();
					}
					arrayList.Add(segment);
				}
				else
				{
					if (cell.GetRow() + cell.GetColumn() <= num3)
					{
						continue;
					}
					segment = default(RangeSegment);
					segment.Position = num3;
					segment.FontIndex = fontIndex;
					arrayList.Add(segment);
				}
				num3 = cell.GetRow() + cell.GetColumn();
			}
			if (num3 < (int)length)
			{
				segment = default(RangeSegment);
				segment.Position = num3;
				segment.FontIndex = fontIndex;
				arrayList.Add(segment);
			}
			segment = default(RangeSegment);
			segment.Position = (int)length;
			segment.FontIndex = fontIndex;
			arrayList.Add(segment);
		}
		else
		{
			segment = default(RangeSegment);
			segment.Position = 0;
			segment.FontIndex = fontIndex;
			arrayList.Add(segment);
			segment = default(RangeSegment);
			segment.Position = (int)length;
			segment.FontIndex = fontIndex;
			arrayList.Add(segment);
		}
		Array.Copy(BitConverter.GetBytes((int)length), 0, this.payload, 10, 2);
		// Each run takes 8 bytes, so the four runs above give 32.
		Array.Copy(BitConverter.GetBytes(arrayList.Count * 8), 0, this.payload, 12, 2);
		return arrayList;
	}
}
