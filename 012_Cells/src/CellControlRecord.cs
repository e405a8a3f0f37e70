/*
 * Packs one cell's control settings into the byte array Data, under the record type set by the
 * constructor. BuildRecord sizes the array first and lets ExtendedData serialize its block at the
 * start. It then fills a fixed 46-byte area chosen by the cell's kind, a 20-byte id block and,
 * when there is one, the caption.
 */
using System;
internal sealed class CellControlRecord : RecordBase3
{
	internal CellControlRecord()
	{
		RecordType = 1048;
	}

	internal void BuildRecord(Cell4 cell)
	{
		ExtendedData extended = new ExtendedData(cell);
		// 66 covers the 46-byte kind area and the 20-byte id block. A caption adds 4 bytes plus 2
		// per character, so "Hi" makes the array 66 + extended size + 8.
		int size = 66 + extended.GetSerializedSize();
		CellKind7 kind = cell.GetKind();
		string caption = cell.GetCaption();
		if (caption != null)
		{
			size += 4 + caption.Length * 2;
		}
		Data = new byte[size];
		// Serialize returns the position where its block ends, and every later position in this
		// method is relative to that offset.
		int offset = extended.Serialize(Data, 0);
		// Each kind sets one byte at offset and one at offset+4, and some also set a byte at
		// offset+16. Kinds with no case here leave both bytes at zero.
		switch (kind)
		{
		case CellKind7.Number:
			Data[offset] = 1;
			Data[offset + 4] = 0;
			Data[offset + 16] = (byte)BitCodec.ToFormatCode(cell.GetNumberFormat());
			break;
		case CellKind7.Text:
			Data[offset] = 2;
			Data[offset + 4] = 0;
			break;
		case CellKind7.List:
			Data[offset] = 5;
			Data[offset + 4] = 5;
			Data[offset + 16] = (byte)cell.GetListSettings().GetStyle();
			break;
		case CellKind7.Date:
			Data[offset] = 2;
			Data[offset + 4] = 7;
			break;
		case CellKind7.Link:
			Data[offset] = 2;
			Data[offset + 4] = 27;
			break;
		case CellKind7.Currency:
			Data[offset] = 2;
			Data[offset + 4] = 8;
			Data[offset + 16] = 0;
			break;
		case CellKind7.Percent:
			Data[offset] = 2;
			Data[offset + 4] = 8;
			Data[offset + 16] = 1;
			break;
		case CellKind7.Fraction:
			Data[offset] = 2;
			Data[offset + 4] = 8;
			Data[offset + 16] = 2;
			break;
		case CellKind7.Scientific:
			Data[offset] = 2;
			Data[offset + 4] = 8;
			Data[offset + 16] = 3;
			break;
		case CellKind7.Time:
			Data[offset] = 2;
			Data[offset + 4] = 9;
			break;
		case CellKind7.Picture:
			Data[offset] = 3;
			Data[offset + 4] = 2;
			break;
		case CellKind7.Formula:
			Data[offset] = 4;
			Data[offset + 4] = 3;
			break;
		case CellKind7.Lookup:
			Data[offset] = 6;
			Data[offset + 4] = 4;
			break;
		case CellKind7.CheckBox:
		{
			CheckState3 checkState = cell.GetCheckState();
			// Every check box stores its four-byte state value at offset+16. The two code bytes
			// are then picked from the three-state and checked flags.
			Array.Copy(BitConverter.GetBytes(checkState.GetValue()), 0, Data, offset + 16, 4);
			if (checkState.IsThreeState())
			{
				if (checkState.IsChecked())
				{
					Data[offset] = 2;
					Data[offset + 4] = 29;
				}
				else
				{
					Data[offset] = 2;
					Data[offset + 4] = 25;
				}
			}
			else if (checkState.IsChecked())
			{
				Data[offset] = 2;
				Data[offset + 4] = 30;
			}
			else
			{
				Data[offset] = 2;
				Data[offset + 4] = 26;
			}
			break;
		}
		case CellKind7.Image:
			Data[offset] = 2;
			Data[offset + 4] = 11;
			break;
		case CellKind7.Button:
			Data[offset] = 2;
			Data[offset + 4] = 10;
			break;
		case CellKind7.Label:
			Data[offset] = 2;
			Data[offset + 4] = 12;
			break;
		case CellKind7.Function:
			switch (cell.GetFunction())
			{
			case FunctionKind.Sum:
				Data[offset] = 2;
				Data[offset + 4] = 15;
				break;
			case FunctionKind.Average:
				Data[offset] = 2;
				Data[offset + 4] = 16;
				break;
			case FunctionKind.Count:
				Data[offset] = 2;
				Data[offset + 4] = 17;
				break;
			case FunctionKind.Max:
				Data[offset] = 2;
				Data[offset + 4] = 18;
				break;
			case FunctionKind.Product:
				Data[offset] = 2;
				Data[offset + 4] = 19;
				break;
			case FunctionKind.CountNumbers:
				Data[offset] = 2;
				Data[offset + 4] = 20;
				break;
			case FunctionKind.StdDev:
				Data[offset] = 2;
				Data[offset + 4] = 21;
				break;
			case FunctionKind.Var:
				Data[offset] = 2;
				Data[offset + 4] = 22;
				break;
			case FunctionKind.StdDevP:
				Data[offset] = 2;
				Data[offset + 4] = 23;
				break;
			case FunctionKind.Min:
				Data[offset] = 2;
				Data[offset + 4] = 24;
				break;
			// A function kind that is not listed is written the same way as Sum.
			default:
				Data[offset] = 2;
				Data[offset + 4] = 15;
				break;
			}
			break;
		}
		// Formula cells put -1 at offset+12 and leave offset+8 at zero. Every other kind stores
		// its length at offset+8 and its precision at offset+12.
		if (cell.GetKind() == CellKind7.Formula)
		{
			Array.Copy(BitConverter.GetBytes(-1), 0, Data, offset + 12, 4);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(cell.GetLength()), 0, Data, offset + 8, 4);
			Array.Copy(BitConverter.GetBytes(cell.Precision), 0, Data, offset + 12, 4);
		}
		// Bit 2 marks a locked cell, 8 a drop-down list and 0x10 an editable list. When the list
		// settings are null, neither list bit is set.
		byte flags = 0;
		if (cell.IsLocked())
		{
			flags |= 2;
		}
		if (cell.GetListSettings() != null && cell.GetListSettings().IsDropDown())
		{
			flags |= 8;
		}
		if (cell.GetListSettings() != null && cell.GetListSettings().IsEditable())
		{
			flags |= 0x10;
		}
		Data[offset + 28] = flags;
		if (extended.Sections != null)
		{
			for (int i = 0; i < extended.Sections.Length; i++)
			{
				// Each section fills four bytes, starting at offset+30.
				Array.Copy((Array)extended.Sections[i], 0, Data, offset + 30 + i * 4, 4);
			}
		}
		// After the 46-byte area come 16 bytes of the id, then a byte set to 1, then three zero
		// bytes, which is why offset then moves on by 20.
		offset += 46;
		Array.Copy(cell.GetId().ToByteArray(), 0, Data, offset, 16);
		Data[offset + 16] = 1;
		offset += 20;
		if (caption != null)
		{
			offset = BinaryCodec.WriteNullableString(Data, offset, caption);
		}
	}
}
