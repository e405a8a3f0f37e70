/*
 * Decodes a packed row of cell records into worksheet cells and their formats. ApplyRows or
 * ApplyRowRange walks a table of 16-bit per-column offsets, cuts data into one byte range per
 * present column and hands each range to CreateCell, which subclasses override; the base returns
 * null. ReadText, ReadBlob, ReadValue and the other offset-taking helpers each consume a 4- or
 * 8-byte field and return the offset past it, so an override can chain them across a cell's bytes.
 * Target is the format being built for the current cell: it is cleared before each CreateCell,
 * created lazily by the helpers that need it, and applied to the cell afterwards. ElapsedSeconds
 * carries a kind 7 value from ReadValue to the duration text built in ReadText.
 */
using System;

internal class DecoderBase
{
    /// <summary>
    /// Source of the lookups the helpers use: formats, blobs, formula handles, text entries,
    /// writers and the bkix string table.
    /// </summary>
    [Tracked]
    internal ItemRenderer Context;

    [Tracked]
    internal Worksheet2 Catalog;

    /// <summary>
    /// Format for the cell currently being decoded; null until a helper needs it, then created by
    /// cell.top(false) and shared by every later helper for the same cell.
    /// </summary>
    [Tracked]
    internal CellFormat7 Target;

    /// <summary>
    /// Id of the format ReadText looked up last; a call with the same id again skips the lookup and
    /// leaves the cell's format alone.
    /// </summary>
    internal int LastId;

    internal bool IsLoaded;

    /// <summary>
    /// Seconds from the latest kind 7 value, rounded up; -1 until one is read, and set to 0 once
    /// ReadText has turned it into duration text.
    /// </summary>
    internal double ElapsedSeconds = -1.0;

    internal DecoderBase(ItemRenderer renderer)
    {
        Context = renderer;
        Catalog = renderer.bkhv.opj();
        // Starting at -1 means the first ReadText call looks its id up unless that id is itself
        // -1.
        LastId = -1;
        IsLoaded = false;
    }

    /// <summary>
    /// nativeOrder reads in platform byte order; otherwise the four bytes are reversed first.
    /// Example on a little-endian machine: bytes 00 00 01 00 give 65536 natively and 256 reversed.
    /// </summary>
    internal int ReadInt(byte[] data, int offset, bool nativeOrder)
    {
        int result;
        if (nativeOrder)
        {
            result = BitConverter.ToInt32(data, offset);
        }
        else
        {
            byte[] buffer = new byte[4];
            Array.Copy(data, offset, buffer, 0, 4);
            Array.Reverse(buffer);
            result = BitConverter.ToInt32(buffer, 0);
        }
        return result;
    }

    /// <summary>
    /// Same column walk as ApplyRows, but only for data whose first byte is 5; any other first byte
    /// throws FormulaException.
    /// </summary>
    internal void ApplyRowRange(int rowIndex, int cellCount, byte[] data, byte[] offsets)
    {
        if (data[0] != 5)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944816));
        }
        ReadInt(data, 8, true);
        int column = -1;
        int start = 0;
        int i;
        for (i = 0; i < offsets.Length; i += 2)
        {
            column++;
            if (offsets[i] != byte.MaxValue || offsets[i + 1] != byte.MaxValue)
            {
                start = BitConverter.ToUInt16(offsets, i);
                break;
            }
        }
        if (column == -1)
        {
            return;
        }
        Row row = Catalog.aify()[rowIndex];
        int nextColumn = column;
        int count = 0;
        while (count < cellCount && i < offsets.Length)
        {
            count++;
            int end = data.Length;
            if (count < cellCount)
            {
                i += 2;
                for (; i < offsets.Length; i += 2)
                {
                    nextColumn++;
                    if (offsets[i] != byte.MaxValue || offsets[i + 1] != byte.MaxValue)
                    {
                        end = BitConverter.ToUInt16(offsets, i);
                        break;
                    }
                }
            }
            Target = null;
            CellEditor cell = CreateCell(data, start, end - 1, row, column);
            if (cell != null && Target != null)
            {
                cell.ApplyStyleInternal(Target);
            }
            column = nextColumn;
            start = end;
        }
    }

    /// <summary>
    /// offsets holds one 16-bit entry per column, read in platform byte order; 0xFFFF marks a
    /// column without a cell, any other value is where that column's bytes start in data. Example
    /// on a little-endian machine: offset bytes 00 00 FF FF 0C 00, cellCount 2 and 20 data bytes
    /// give column 0 bytes 0 to 11 and column 2 bytes 12 to 19, column 1 being skipped.
    /// </summary>
    internal virtual void ApplyRows(int rowIndex, int cellCount, byte[] data, byte[] offsets)
    {
        if (data == null || cellCount <= 0)
        {
            return;
        }
        // Find the first present column; column stays -1 only when offsets is empty. If every
        // entry is 0xFFFF, i ends at offsets.Length and the loop below never runs.
        int column = -1;
        int start = 0;
        int i;
        for (i = 0; i < offsets.Length; i += 2)
        {
            column++;
            if (offsets[i] != byte.MaxValue || offsets[i + 1] != byte.MaxValue)
            {
                start = BitConverter.ToUInt16(offsets, i);
                break;
            }
        }
        if (column == -1)
        {
            return;
        }
        Row row = Catalog.aify()[rowIndex];
        int nextColumn = column;
        int count = 0;
        // Each pass decodes one cell. The inner scan looks ahead to the next present entry so that
        // its start minus one ends this cell; the last cell (count equal to cellCount), or one
        // with no later entry, runs to the end of data.
        while (count < cellCount && i < offsets.Length)
        {
            count++;
            int end = data.Length;
            if (count < cellCount)
            {
                i += 2;
                for (; i < offsets.Length; i += 2)
                {
                    nextColumn++;
                    if (offsets[i] != byte.MaxValue || offsets[i + 1] != byte.MaxValue)
                    {
                        end = BitConverter.ToUInt16(offsets, i);
                        break;
                    }
                }
            }
            // Cleared so the previous cell's format is not applied again; CreateCell and the
            // helpers it calls may set it, and it is applied only when both a cell and a format
            // came back.
            Target = null;
            CellEditor cell = CreateCell(data, start, end - 1, row, column);
            if (cell != null && Target != null)
            {
                cell.ApplyStyleInternal(Target);
            }
            // The looked-ahead entry becomes the next cell's column and start.
            column = nextColumn;
            start = end;
        }
    }

    /// <summary>
    /// Decodes the inclusive byte range beginIndex..endIndex into the cell at column of row; the
    /// base decodes nothing and returns null, so ApplyRows applies no style.
    /// </summary>
    [Toggle(true)]
    internal virtual CellEditor CreateCell(byte[] data, int beginIndex, int endIndex, Row row, int column)
    {
        return null;
    }

    /// <summary>
    /// Looks up the format named by the 4-byte id at offset, makes sure Target exists, and hands
    /// both with index to jat.bvas; returns offset + 4.
    /// </summary>
    internal int BindTargets(byte[] data, int offset, CellEditor cell, int index)
    {
        int srFileIdNum = BitConverter.ToInt32(data, offset);
        CellFormat7 format = Context.bkjq(srFileIdNum, Context.bkjp);
        if (Target == null)
        {
            Target = cell.top(false);
        }
        jat.bvas(format, Target, index);
        offset += 4;
        return offset;
    }

    /// <summary>
    /// Unit codes grow as units shrink (ResolveUnits uses 1 for weeks up to 16 for seconds and 32
    /// below a second), so a unit is in range when its code lies between largestUnit and
    /// smallestUnit inclusive.
    /// </summary>
    private static bool IsUnitInRange(uint largestUnit, uint smallestUnit, ccb unit)
    {
        return largestUnit <= (uint)unit && smallestUnit >= (uint)unit;
    }

    /// <summary>
    /// Derives the unit span from the value: largestUnit is the biggest unit the value reaches,
    /// smallestUnit the finest unit needed for an exact remainder, never coarser than largestUnit.
    /// Example: 90061 reaches a day (2) and 90061 % 60 is 1, so days to seconds (2 to 16); 7200
    /// reaches an hour (4) and divides by hours but not by days, so hours only.
    /// </summary>
    private void ResolveUnits(double seconds, htz format, ref uint smallestUnit, ref uint largestUnit)
    {
        double hour = 3600.0;
        double day = hour * 24.0;
        double week = day * 7.0;
        smallestUnit = format.bogi;
        // Zero is shown in days only.
        if (seconds == 0.0)
        {
            largestUnit = 2u;
            smallestUnit = 2u;
        }
        else if (seconds >= week)
        {
            largestUnit = 1u;
        }
        else if (seconds >= day)
        {
            largestUnit = 2u;
        }
        else if (seconds >= hour)
        {
            largestUnit = 4u;
        }
        else if (seconds >= 60.0)
        {
            largestUnit = 8u;
        }
        else if (seconds >= 1.0)
        {
            largestUnit = 16u;
        }
        else
        {
            largestUnit = 32u;
        }
        // A whole number of weeks matches none of these tests, so smallestUnit keeps format.bogi.
        if (Math.Floor(seconds) != seconds)
        {
            smallestUnit = 32u;
        }
        else if (seconds % 60.0 != 0.0)
        {
            smallestUnit = 16u;
        }
        else if (seconds % hour != 0.0)
        {
            smallestUnit = 8u;
        }
        else if (seconds % day != 0.0)
        {
            smallestUnit = 4u;
        }
        else if (seconds % week != 0.0)
        {
            smallestUnit = 2u;
        }
        // Keeps the range from being empty; for example -1 gives largestUnit 32 and smallestUnit
        // 16, which is raised here to 32.
        if (smallestUnit < largestUnit)
        {
            smallestUnit = largestUnit;
        }
    }

    /// <summary>
    /// Builds text for ElapsedSeconds from the largest to the smallest unit in range, each part
    /// being the truncated amount plus FormatUnit output, with a separator before every part after
    /// the first. The range comes from the format, or from ResolveUnits when format.bogn is set.
    /// Returns null when no unit from weeks to seconds is in range, as for the initial -1 under
    /// ResolveUnits.
    /// </summary>
    internal string FormatDuration(htz format)
    {
        double hour = 3600.0;
        double day = hour * 24.0;
        double week = day * 7.0;
        uint style = format.bofz;
        uint largestUnit = format.bogh;
        uint smallestUnit = format.bogi;
        if (format.bogn)
        {
            ResolveUnits(ElapsedSeconds, format, ref smallestUnit, ref largestUnit);
        }
        double remaining = ElapsedSeconds;
        int amount;
        string text = null;
        bool hasWeeks = false;
        bool hasDays = false;
        bool hasHours = false;
        bool hasMinutes = false;
        // Weeks appear only when they are the largest unit; the remainder is reduced only if a
        // smaller unit follows.
        if (largestUnit == 1)
        {
            amount = (int)(remaining / week);
            if (smallestUnit != 1)
            {
                remaining -= week * (double)amount;
            }
            text = text + amount + FormatUnit(StringPool.Lookup(-187944113), amount, style, null);
            hasWeeks = true;
        }
        if (IsUnitInRange(largestUnit, smallestUnit, ccb.Day))
        {
            amount = (int)(remaining / day);
            // Subtracting only when a finer unit follows lets the last unit shown hold the whole
            // truncated total at its scale: 90061 seconds over days to seconds gives 1 day, then
            // from 3661 one hour, from 61 one minute and 1 second, while with hours alone it gives
            // 25.
            if (smallestUnit > 2)
            {
                remaining -= day * (double)amount;
            }
            text = text + (hasWeeks ? StringPool.Lookup(-187745934) : string.Empty) + amount + FormatUnit(StringPool.Lookup(-187800055), amount, style, null);
            hasDays = true;
        }
        if (IsUnitInRange(largestUnit, smallestUnit, ccb.Hour))
        {
            amount = (int)(remaining / hour);
            if (smallestUnit > 4)
            {
                remaining -= hour * (double)amount;
            }
            text = text + (hasDays ? StringPool.Lookup(-187745934) : string.Empty) + amount + FormatUnit(StringPool.Lookup(-187944112), amount, style, null);
            hasHours = true;
        }
        if (IsUnitInRange(largestUnit, smallestUnit, ccb.Minute))
        {
            amount = (int)(remaining / 60.0);
            if (smallestUnit > 8)
            {
                remaining -= (double)(60 * amount);
            }
            text = text + (hasHours ? StringPool.Lookup(-187745934) : string.Empty) + amount + FormatUnit(StringPool.Lookup(-187944155), amount, style, null);
            hasMinutes = true;
        }
        if (IsUnitInRange(largestUnit, smallestUnit, ccb.Second))
        {
            amount = (int)remaining;
            if (smallestUnit > 16)
            {
                remaining -= amount;
            }
            text = text + (hasMinutes ? StringPool.Lookup(-187745934) : string.Empty) + amount + FormatUnit(StringPool.Lookup(-187944152), amount, style, null);
        }
        return text;
    }

    /// <summary>
    /// Styles 0 and 1 both yield the abbreviation, by default the first character of unitName; any
    /// other style yields a fixed prefix, the full unitName and, when amount is not 1, an extra
    /// suffix.
    /// </summary>
    private string FormatUnit(string unitName, int amount, uint style, string abbreviation)
    {
        string suffix = ((amount != 1) ? StringPool.Lookup(-187799214) : string.Empty);
        if (abbreviation == null)
        {
            abbreviation = unitName.Substring(0, 1);
        }
        if (style == 0)
        {
            return abbreviation ?? string.Empty;
        }
        if (style == 1)
        {
            return abbreviation;
        }
        return StringPool.Lookup(-187746057) + unitName + suffix;
    }

    /// <summary>
    /// Applies the format whose id is the 4-byte value at offset and returns offset + 4 in every
    /// case. Format kind 268 in a ValueDecoder turns ElapsedSeconds into duration text, so
    /// ReadValue has to read the kind 7 value before this call; other formats with non-empty bogt
    /// text set that text on Target.
    /// </summary>
    internal int ReadText(byte[] data, int offset, CellEditor cell)
    {
        int id = BitConverter.ToInt32(data, offset);
        if (LastId == id)
        {
            return offset + 4;
        }
        LastId = id;
        htz format = Context.bkjr(id);
        if (format == null)
        {
            return offset + 4;
        }
        string formatText = format.bogt;
        if (format.boft == 268 && this is ValueDecoder)
        {
            string text = FormatDuration(format);
            if (text != null)
            {
                cell.SetRawValue(ValueKind11.String, text);
                // Marks the value as consumed; until the next kind 7 value, later duration text
                // starts from 0 seconds.
                ElapsedSeconds = 0.0;
            }
            if (!string.IsNullOrEmpty(text) && Target == null)
            {
                Target = cell.top(false);
            }
        }
        else if (!string.IsNullOrEmpty(formatText))
        {
            if (Target == null)
            {
                Target = cell.top(false);
            }
            Target.bmjm(formatText, true);
        }
        return offset + 4;
    }

    /// <summary>
    /// Fetches the bytes stored under the 4-byte id for this cell's row and column and, when found,
    /// stores them with the cell's current value object; returns offset + 4 either way.
    /// </summary>
    internal int ReadBlob(byte[] data, int offset, CellEditor cell)
    {
        int id = BitConverter.ToInt32(data, offset);
        byte[] blob = Context.bkjq(id, cell.GetRow(), cell.GetColumn());
        if (blob != null)
        {
            cell.tom(blob, cell.GetValueObject(), false);
        }
        return offset + 4;
    }

    /// <summary>
    /// Compiles the formula text held by the handle with the id at offset, anchored at this cell's
    /// row and column (the column narrowed to short), and stores the result with parser.IsInString.
    /// An exception from lookup or compilation is discarded, leaving the cell as it was, and
    /// decoding continues at offset + 4.
    /// </summary>
    internal int ReadTextFromHandle(byte[] data, int offset, CellEditor cell)
    {
        int id = BitConverter.ToInt32(data, offset);
        try
        {
            hjl handle = Context.bkjq(id);
            if (handle != null)
            {
                if (!string.IsNullOrEmpty(handle.blar))
                {
                    string formula = handle.blar;
                    FormulaParser parser = Context.bkhu.agmh();
                    parser.aisw(Catalog.workbook);
                    parser.ResetFormulaState();
                    parser.bkye = cell.GetRow();
                    parser.bkyf = (short)cell.GetColumn();
                    byte[] compiled = parser.CompileFormula(formula);
                    if (compiled != null)
                    {
                        cell.tom(compiled, cell.GetValueObject(), parser.IsInString);
                    }
                }
            }
        }
        catch
        {
        }
        return offset + 4;
    }

    /// <summary>
    /// Hands the cell to the text entry with the 4-byte id, if one exists; returns offset + 4.
    /// </summary>
    internal int ReadObject(byte[] data, int offset, CellEditor cell)
    {
        int id = BitConverter.ToInt32(data, offset);
        TextEntry entry = Context.bkjg.wvm(id);
        if (entry != null)
        {
            entry.aucm(cell);
        }
        return offset + 4;
    }

    /// <summary>
    /// Points the writer with the 4-byte id at this cell's row and column, if one exists; returns
    /// offset + 4.
    /// </summary>
    internal int ReadCounter(byte[] data, int offset, CellEditor cell)
    {
        int id = BitConverter.ToInt32(data, offset);
        CellWriter3 writer = Context.bkjs(id);
        if (writer != null)
        {
            writer.SetCell(cell.GetRow(), cell.GetColumn());
        }
        return offset + 4;
    }

    /// <summary>
    /// Reads one value of the given kind into the cell and returns the offset past it: 8 bytes for
    /// kinds 2, 5, 6 and 7, and 4 bytes for kind 3, kind 9 and any other kind, whose bytes are
    /// skipped.
    /// </summary>
    internal virtual int ReadValue(byte[] data, int offset, CellEditor cell, byte kind, bool forceText)
    {
        switch (kind)
        {
            case 2:
            {
                double number = BitConverter.ToDouble(data, offset);
                cell.SetRawValue(ValueKind11.Double, number);
                offset += 8;
                break;
            }
            case 3:
            {
                int key = BitConverter.ToInt32(data, offset);
                // A key missing from bkix leaves the cell unchanged but still consumes 4 bytes.
                if (Context.bkix.ContainsKey(key))
                {
                    CellStyleRef styleRef = (CellStyleRef)Context.bkix[key];
                    // A current formula or forceText stores only the plain text bjzw, otherwise
                    // the whole styleRef; the non-short-circuit | calls IsFormulaCurrent even when
                    // forceText is true.
                    if (cell.IsFormulaCurrent() | forceText)
                    {
                        cell.SetRawValue(ValueKind11.String, styleRef.bjzw);
                    }
                    else
                    {
                        cell.SetTypedValue(ValueKind11.String, styleRef, false);
                    }
                }
                offset += 4;
                break;
            }
            case 5:
            {
                DateTime dateTime = jat.bvas(BitConverter.ToDouble(data, offset));
                double serial = DateConverter3.bbyy(dateTime, cell.GetBook().opi().apni().bsne());
                // When conversion gives a negative serial, the date is stored as text formatted by
                // FormatDate, which uses Target if one is set.
                if (serial < 0.0)
                {
                    cell.SetRawValue(ValueKind11.String, FormatDate(dateTime));
                }
                else
                {
                    cell.SetRawValue(ValueKind11.Double, serial);
                }
                offset += 8;
                break;
            }
            case 6:
            {
                double flag = BitConverter.ToDouble(data, offset);
                cell.SetRawValue(ValueKind11.Bool, flag != 0.0);
                offset += 8;
                break;
            }
            case 7:
                // Writes nothing to the cell: the value is rounded up to whole seconds (59.2
                // becomes 60) and waits in ElapsedSeconds for ReadText.
                ElapsedSeconds = Math.Ceiling(BitConverter.ToDouble(data, offset));
                offset += 8;
                break;
            case 9:
                // ReadObject's returned offset is ignored; its 4 bytes are counted here.
                ReadObject(data, offset, cell);
                offset += 4;
                break;
            default:
                offset += 4;
                break;
        }
        return offset;
    }

    /// <summary>
    /// Without a Target this is DateTime.ToString in the current culture; with one, the value
    /// factory chosen for Target formats the date when its default kind is DateTime, with ToString
    /// as the fallback.
    /// </summary>
    internal string FormatDate(DateTime value)
    {
        if (Target == null)
        {
            return value.ToString();
        }
        Condition condition = Context.bkhu.aglf.apni().bsnp();
        IValueFactory factory = condition.bryl(Target);
        if (factory.GetDefault() == FormatKind.DateTime)
        {
            return factory.CreateTyped(condition.bryx(), TypeCode.DateTime, value).ofm();
        }
        return value.ToString();
    }
}
