/*
 * Serializes one row of cells into a record of kind 90. Its payload starts with a 4-byte header
 * (last column, first column, 2-byte row), followed by one entry per column from the first column
 * to the last. WriteRows first sizes the payload with MeasureSize. Up to 8224 bytes it fills one
 * exact-size array; beyond that it fills 8224-byte chunks and chains further PacketWriter2 records
 * through StartContinuation, which tracks the bytes still to write. Write then emits this record
 * followed by each continuation in order, so WriteRows must run before Write.
 */
using System;

sealed class RecordWriter2 : PayloadRecord
{
	/// <summary>
	/// Null unless the row overflowed one record; holds the extra records in the order Write emits
	/// them.
	/// </summary>
	System.Collections.ArrayList continuations;

	/// <summary>
	/// Bytes still to place: set from MeasureSize and reduced by each finished record's size.
	/// </summary>
	int remaining;

	internal RecordWriter2()
	{
		this.SetKind((short)90);
	}

	/// <summary>
	/// Assumes cells is non-empty and sorted by ascending column. The size is 9 bytes per column in
	/// the span, plus 4 header bytes, with each string's slot replaced by 4 bytes plus one byte per
	/// character (two if not single-byte). Example: columns 2 to 5 with one single-byte string
	/// "abc" gives 4*9=36, then 36-9+7=34, then 38.
	/// </summary>
	internal int MeasureSize(System.Collections.ArrayList cells)
	{
		int size;
		int index;
		string text;
		CellValue2 cell;
		int first = ((CellValue2)cells[0]).Column;
		size = ((CellValue2)cells[cells.Count - 1]).Column - first + 1;
		size *= 9;
		for (index = 0; index < cells.Count; index++)
		{
			cell = (CellValue2)cells[index];
			if (cell.Kind == ValueKind11.String)
			{
				size -= 9;
				text = cell.Value.ToString();
				if (StringCodec.IsSingleByte(text))
				{
					size += 4 + text.Length;
				}
				else
				{
					size += 4 + text.Length * 2;
				}
			}
		}
		size += 4;
		return size;
	}

	/// <summary>
	/// Closes the current record at size bytes, deducts them from remaining and resets the caller's
	/// offset to zero. It then opens a continuation whose buffer is the smaller of remaining and
	/// 8224, so the last chunk is allocated at the size still to write.
	/// </summary>
	PayloadRecord StartContinuation(PayloadRecord record, ref int size)
	{
		record.SetSize((short)size);
		this.remaining -= size;
		size = 0;
		PacketWriter2 next = new PacketWriter2();
		byte[] buffer = null;
		if (this.remaining < 8224)
		{
			buffer = new byte[this.remaining];
		}
		else
		{
			buffer = new byte[8224];
		}
		next.SetPayload(buffer);
		this.continuations.Add(next);
		return next;
	}

	internal void WriteRows(int row, System.Collections.ArrayList cells)
	{
		this.remaining = this.MeasureSize(cells);
		// Rows that fit in 8224 bytes take the single-record path further down; larger rows are
		// split across continuations.
		if (this.remaining > 8224)
		{
			byte[] buffer = new byte[8224];
			this.payload = buffer;
			PayloadRecord record = this;
			this.continuations = new System.Collections.ArrayList();
			int offset = 4;
			this.payload[0] = (byte)((CellValue2)cells[cells.Count - 1]).Column;
			this.payload[1] = (byte)((CellValue2)cells[0]).Column;
			Array.Copy(BitConverter.GetBytes((ushort)row), 0, this.payload, 2, 2);
			// Like the single-record path, missing columns between cells are left as zeroed
			// 9-byte slots.
			int lastColumn = ((CellValue2)cells[0]).Column - 1;
			for (int index = 0; index < cells.Count; index++)
			{
				CellValue2 cell = (CellValue2)cells[index];
				// Each skipped column only advances the offset, opening a continuation first when
				// its 9-byte slot would cross the buffer end.
				for (int gap = lastColumn + 1; gap < cell.Column; gap++)
				{
					if (offset + 9 > buffer.Length)
					{
						record = this.StartContinuation(record, ref offset);
						buffer = record.GetPayload();
					}
					offset += 9;
				}
				lastColumn = cell.Column;
				if (cell.Kind == ValueKind11.String)
				{
					string text = cell.Value.ToString();
					byte[] encoded = StringCodec.Encode(text);
					int encodedLength = encoded == null ? 0 : encoded.Length;
					// If the whole string entry would overflow, it moves to a fresh continuation;
					// only strings still too long for that buffer reach the split loop below.
					if (offset + 4 + encodedLength > buffer.Length)
					{
						record = this.StartContinuation(record, ref offset);
						buffer = record.GetPayload();
					}
					buffer[offset] = 2;
					// The length field holds the character count, not the encoded byte count.
					Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, buffer, offset + 1, 2);
					buffer[offset + 3] = 0;
					if (encoded == null)
					{
						offset += 4;
						continue;
					}
					offset += 3;
					int copied = 0;
					int space = buffer.Length - offset;
					// pending counts the flag byte plus the encoded bytes; after a continuation it
					// drops the flag, which is written only once, before the first chunk.
					int pending = encoded.Length - copied + 1;
					// An encoded length equal to the character count means one byte per character,
					// giving flag 0; otherwise the flag is 1.
					bool singleByte = encoded.Length == text.Length;
					if (space >= pending)
					{
						buffer[offset] = (byte)(!singleByte ? 1 : 0);
						offset++;
						Array.Copy(encoded, 0, buffer, offset, encoded.Length);
						offset += encoded.Length;
						continue;
					}
					bool first = true;
					while (true)
					{
						// The chunk fills the rest of the buffer, then the loop moves to a new
						// continuation for the remainder.
						if (space < pending)
						{
							if (first)
							{
								buffer[offset] = (byte)(!singleByte ? 1 : 0);
								offset++;
								space--;
								// After the flag byte, an odd leftover space in the two-byte
								// case is reduced by one so the chunk length stays even.
								if (!singleByte && space % 2 != 0)
								{
									space--;
								}
								first = false;
							}
							Array.Copy(encoded, copied, buffer, offset, space);
							copied += space;
							offset += space;
						}
						else
						{
							// The remainder fits, so the string ends in this buffer.
							Array.Copy(encoded, copied, buffer, offset, pending);
							copied += pending;
							offset += pending;
							break;
						}
						record = this.StartContinuation(record, ref offset);
						buffer = record.GetPayload();
						offset = 0;
						space = buffer.Length - offset;
						pending = encoded.Length - copied;
					}
				}
				else if (offset + 9 > buffer.Length)
				{
					record = this.StartContinuation(record, ref offset);
					buffer = record.GetPayload();
				}
				// A null Value leaves a zeroed 9-byte slot; string cells match no case in the
				// switch, so they add nothing further here.
				if (cell.Value == null)
				{
					offset += 9;
				}
				else
				{
					switch (cell.Kind)
					{
						case ValueKind11.Null:
							offset += 9;
							break;
						case ValueKind11.Error:
							buffer[offset] = 16;
							buffer[offset + 1] = (byte)cell.Value;
							offset += 9;
							break;
						case ValueKind11.RK:
							buffer[offset] = 1;
							// RK values arrive as int and are stored as a double, in the same way
							// as Double cells.
							double number = (int)cell.Value;
							ValueConverter.WriteDouble(buffer, offset + 1, number);
							offset += 9;
							break;
						case ValueKind11.Double:
							buffer[offset] = 1;
							ValueConverter.WriteDouble(buffer, offset + 1, (double)cell.Value);
							offset += 9;
							break;
						case ValueKind11.Bool:
							buffer[offset] = 4;
							if ((bool)cell.Value)
							{
								buffer[offset + 1] = 1;
							}
							offset += 9;
							break;
					}
				}
			}
			// Only the last record's size is set here; earlier records were sized when
			// StartContinuation closed them.
			record.SetSize((short)offset);
			return;
		}
		// Single-record path: the payload is allocated at exactly the measured size and filled in
		// place.
		this.SetSize((short)this.remaining);
		this.payload = new byte[this.remaining];
		int position = 4;
		this.payload[0] = (byte)((CellValue2)cells[cells.Count - 1]).Column;
		this.payload[1] = (byte)((CellValue2)cells[0]).Column;
		int previous = this.payload[1] - 1;
		Array.Copy(BitConverter.GetBytes((ushort)row), 0, this.payload, 2, 2);
		for (int index = 0; index < cells.Count; index++)
		{
			CellValue2 cell = (CellValue2)cells[index];
			if (previous + 1 != cell.Column)
			{
				// Skipped columns advance 9 bytes each; for example, previous 3 and next column 6
				// skip 2 slots, which is 18 bytes.
				position += (cell.Column - previous - 1) * 9;
			}
			previous = cell.Column;
			if (cell.Value == null)
			{
				position += 9;
			}
			else
			{
				switch (cell.Kind)
				{
					case ValueKind11.Null:
						position += 9;
						break;
					case ValueKind11.Error:
						this.payload[position] = 16;
						this.payload[position + 1] = (byte)cell.Value;
						position += 9;
						break;
					case ValueKind11.RK:
						this.payload[position] = 1;
						double number = (int)cell.Value;
						ValueConverter.WriteDouble(this.payload, position + 1, number);
						position += 9;
						break;
					case ValueKind11.Double:
						this.payload[position] = 1;
						ValueConverter.WriteDouble(this.payload, position + 1, (double)cell.Value);
						position += 9;
						break;
					case ValueKind11.Bool:
						this.payload[position] = 4;
						if ((bool)cell.Value)
						{
							this.payload[position + 1] = 1;
						}
						position += 9;
						break;
					case ValueKind11.String:
						string text = cell.Value.ToString();
						this.payload[position] = 2;
						byte[] encoded = StringCodec.Encode(text);
						// With no encoded bytes the entry is only the 4-byte header, and its
						// length bytes stay zero.
						if (encoded == null)
						{
							this.payload[position + 3] = 0;
							position += 4;
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, this.payload, position + 1, 2);
							this.payload[position + 3] = (byte)(encoded.Length == text.Length ? 0 : 1);
							Array.Copy(encoded, 0, this.payload, position + 4, encoded.Length);
							position += 4 + encoded.Length;
						}
						break;
				}
			}
		}
	}

	internal override void Write(ByteSink2 sink)
	{
		sink.Write(this.GetKind());
		sink.Write(this.GetSize());
		// Only the first GetSize bytes are written, so a split row's 8224-byte first buffer goes
		// out trimmed to the offset it was closed at.
		sink.Write(this.payload, 0, (int)this.GetSize());
		if (this.continuations != null)
		{
			for (int index = 0; index < this.continuations.Count; index++)
			{
				((PacketWriter2)this.continuations[index]).Write(sink);
			}
		}
	}
}
