/*
 * Decodes one packed cell record into the cell at the given row and column, reading only the
 * optional sections selected by bits in a flags word.
 */
using System;

internal sealed class PropertyRecordParser : DecoderBase
{
    internal override CellEditor CreateCell(byte[] data, int offset, int end, Row row, int column)
    {
        this.LastId = -1;
        int position = offset;
        CellEditor cell = row[column];
        byte valueType = data[position + 1];
        position += 4;
        int flags = BitConverter.ToInt32(data, position);
        position += 4;
        // Each set bit in the low 16 flag bits reserves a 4-byte slot after the flags; flags 0x206
        // give 3 slots, so valuePosition is offset + 20.
        int fieldCount = FormatUtilities.CountSetBits(flags & 0xFFFF);
        int valuePosition = position + 4 * fieldCount;
        bool hasInlineValue = (flags & 0x200) != 0;
        // Skips 4 more bytes. The sections then follow in a fixed order, and each reader returns
        // the position after its data.
        position += 4;
        if ((flags & 2) != 0)
        {
            position = this.BindTargets(data, position, cell, 0);
        }
        if ((flags & 0x80) != 0)
        {
            position = this.BindTargets(data, position, cell, 1);
        }
        if ((flags & 0xC00) != 0)
        {
            position += 8;
        }
        if ((flags & 0x270) != 0)
        {
            position = this.ReadText(data, position, cell);
        }
        if ((flags & 0x108) != 0)
        {
            position = this.ReadBlob(data, position, cell);
        }
        if (hasInlineValue)
        {
            position = this.ReadValue(data, position, cell, valueType, false);
        }
        if ((flags & 0x1000) != 0)
        {
            position = this.ReadCounter(data, position, cell);
        }
        if ((flags & 0x2000) != 0)
        {
            position = this.ReadTextFromHandle(data, position, cell);
        }
        // Without an inline value, bit 4 reads the value from the slot area at valuePosition
        // rather than from the current position.
        if ((flags & 4) != 0 && !hasInlineValue)
        {
            position = this.ReadValue(data, valuePosition, cell, valueType, false);
            // For value type 7, a pending elapsed time is replaced by duration text looked up by
            // LastId, and ElapsedSeconds is reset to 0.
            if (valueType == 7 && this.ElapsedSeconds != -1.0)
            {
                htz duration = this.Context.bkjr(this.LastId);
                string text = this.FormatDuration(duration);
                if (text != null)
                {
                    cell.SetRawValue(ValueKind11.String, text);
                    this.ElapsedSeconds = 0.0;
                }
                if (!string.IsNullOrEmpty(text) && this.Target == null)
                {
                    // Target is taken only from the first cell that yields non-empty text.
                    this.Target = cell.top(false);
                }
            }
        }
        // LastId is reset at the start, so trailing text is read only when this record set an id
        // and exactly 3 bytes remain.
        if (this.LastId != -1 && position + 3 == end)
        {
            position = this.ReadText(data, position, cell);
        }
        return cell;
    }
}
