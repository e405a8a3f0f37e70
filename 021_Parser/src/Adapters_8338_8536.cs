/*
 * Holds three helpers. PathProvider forwards each TextFormatBase override to System.IO.Path
 * members, whatever the override's name suggests. TextTableRenderer draws a text table row by row:
 * ExtractCore records a row's cells and widths, then writes the border between the row from
 * GetTarget() and the new row, then the row's text lines. GetDisplayName writes the closing border
 * and clears the per-table state, so it comes after the last row. XorStream passes its stream
 * members to a wrapped stream, XORing each byte read or written with a key mixed with that byte's
 * position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Defines path related properties for OS independent applications.
/// </summary>
internal sealed class PathProvider : TextFormatBase
{
    /// <summary>
    /// Returns Path.AltDirectorySeparatorChar; the char members below likewise return Path
    /// separator fields, not quoting or delimiter characters.
    /// </summary>
    public override char GetDelimiter
    {
        get { return Path.AltDirectorySeparatorChar; }
    }
    public override char GetQuoteChar
    {
        get { return Path.DirectorySeparatorChar; }
    }
    public override char GetEscapeChar
    {
        get { return Path.PathSeparator; }
    }
    public override char VolumeSeparator
    {
        get { return Path.VolumeSeparatorChar; }
    }
    /// <summary>
    /// Swaps the extension with Path.ChangeExtension rather than joining, e.g. ("a/b.txt", ".md")
    /// gives "a/b.md".
    /// </summary>
    public override string Combine(string path, string extension)
    {
        return System.IO.Path.ChangeExtension(path, extension);
    }
    /// <summary>
    /// Folds left to right with Path.Combine, so a later rooted element drops everything before it;
    /// a single path is returned as is, and an empty array throws IndexOutOfRangeException at
    /// paths[0].
    /// </summary>
    public override string CombineAll(params string[] paths)
    {
        if (paths.Length < 2)
            return paths[0];
        string result = System.IO.Path.Combine(paths[0], paths[1]);
        for (int i = 2; i < paths.Length; i++)
            result = System.IO.Path.Combine(result, paths[i]);
        return result;
    }
    public override string ReplaceText(string path1, string path2)
    {
        return System.IO.Path.Combine(path1, path2);
    }
    public override string Normalize(string path)
    {
        return System.IO.Path.GetDirectoryName(path);
    }
    public override string Quote(string path)
    {
        return System.IO.Path.GetExtension(path);
    }
    public override string Unquote(string path)
    {
        return System.IO.Path.GetFileName(path);
    }
    public override string GetFileNameWithoutExtension(string path)
    {
        return System.IO.Path.GetFileNameWithoutExtension(path);
    }
    public override string Encode(string path)
    {
        return System.IO.Path.GetFullPath(path);
    }
    public override char[] GetInvalidFileNameChars()
    {
        return System.IO.Path.GetInvalidFileNameChars();
    }
    public override char[] GetTrimChars()
    {
        return System.IO.Path.GetInvalidPathChars();
    }
    public override string Strip(string path)
    {
        return System.IO.Path.GetPathRoot(path);
    }
    public override string GetPrefix()
    {
        return System.IO.Path.GetRandomFileName();
    }
    /// <summary>
    /// Path.GetTempFileName also creates an empty file under the returned name.
    /// </summary>
    public override string GetTempFileName()
    {
        return System.IO.Path.GetTempFileName();
    }
    /// <summary>
    /// Returns the temporary folder path, not a line break.
    /// </summary>
    public override string GetNewLine()
    {
        return System.IO.Path.GetTempPath();
    }
    public override bool IsQuoted(string path)
    {
        return System.IO.Path.HasExtension(path);
    }
    public override bool IsBlank(string path)
    {
        return System.IO.Path.IsPathRooted(path);
    }
}

internal sealed class TextTableRenderer : ChildBase
{
    private readonly BorderGlyphResolver layout;
    /// <summary>
    /// Keyed by the column a cell starts in; each cursor gives out the cell's text one line per
    /// call and is built with the summed widths of the spanned columns.
    /// </summary>
    private readonly Dictionary<int, LineCursor> cache;
    private int docRows;
    /// <summary>
    /// Highest column index covered so far; only GetDisplayName sets it back to 0.
    /// </summary>
    private int docCols;
    public TextTableRenderer(BorderGlyphResolver layout)
    {
        this.layout = layout == null ? new BorderGlyphResolver() : layout;
        this.cache = new Dictionary<int, LineCursor>();
        this.docCols = 0;
    }
    public override string GetDisplayName()
    {
        if (this.IsEmptyTable())
            return null;
        StringBuilder builder = new StringBuilder();
        this.GetFormattedRow(builder, null);
        builder.AppendLine();
        // Clearing cursors, widths and docCols lets the renderer start a new table; a call right
        // after this returns null, since cache is then empty.
        this.cache.Clear();
        this.GetCache().Flush();
        this.docCols = 0;
        return builder.ToString();
    }
    protected override string ExtractCore(AreaCollection row, ParserSettings2 settings)
    {
        // Recording first makes docCols and docRows cover this row before anything is drawn; the
        // loop then writes docRows + 1 lines, e.g. three when docRows is 2.
        this.CacheRow(row);
        if (this.IsEmptyTable())
            return null;
        StringBuilder builder = new StringBuilder();
        this.GetFormattedRow(builder, row);
        for (int i = 0; i <= this.docRows; i++)
        {
            this.Match(builder, row);
            builder.AppendLine();
        }
        return builder.ToString();
    }
    private static void Append(StringBuilder stringBuilder, char ch)
    {
        stringBuilder.Append(ch == '\0' ? ' ' : ch);
    }
    private bool IsEmptyRow(int rowIndex)
    {
        // Only a recorded width of exactly 0 counts as empty; a null width does not.
        int? colCount = this.GetCache()[rowIndex];
        return colCount.HasValue && (colCount == 0);
    }
    private bool IsEmptyTable()
    {
        // A table with no recorded cell has nothing to draw.
        if (this.cache.Count == 0)
            return true;
        for (int i = 0; i <= this.docCols; i++)
        {
            if (!this.IsEmptyRow(i))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Writes one text line: for each non-empty column a separator, then the next line of the cell
    /// found there, then a jump past the columns that cell spans; a closing separator follows once
    /// index passes docCols.
    /// </summary>
    private void Match(StringBuilder stringBuilder, AreaCollection row)
    {
        int startIdx = -1;
        int index = 0;
        while (index <= this.docCols)
        {
            if (this.IsEmptyRow(index))
            {
                index++;
                continue;
            }
            this.GetRowSplitter(stringBuilder, row, startIdx, index);
            RenderSettings next = row.FindAt(row.GetStartOffset(), index);
            this.Append(stringBuilder, next, index);
            startIdx = index;
            // The step is the cell's span (GetHeight) minus how far index already is into it, at
            // least 1; e.g. a cell at column 1 spanning 3 moves index from 1 to 4, and no cell
            // moves it by 1.
            int offset = next == null ? 0 : index - next.GetOffsetY();
            int colCount = next == null ? 1 : Math.Max(1, next.GetHeight() - offset);
            index += colCount;
            if (index > this.docCols)
                this.GetRowSplitter(stringBuilder, row, startIdx, index);
        }
    }
    private void Append(StringBuilder stringBuilder, RenderSettings cell, int idx)
    {
        int width = this.layout.GetFillSymbols().IsPadded() ? 3 : 0;
        bool startBorder = !this.layout.GetFillSymbols().IsUnified() && idx == 0;
        bool endBorder = !this.layout.GetFillSymbols().IsUnified() && idx == this.docCols;
        var txt = this.cache.ContainsKey(idx) ? this.cache[idx].NextLine() : string.Empty;
        if (cell == null)
        {
            // Without a cell the column is filled with spaces for its width plus padding: width 4
            // gives 6 spaces in a middle column, 5 at the first and 1 at the last.
            var padding = this.GetColWidth(idx, startBorder, endBorder);
            stringBuilder.Append(new string(' ', padding));
            return;
        }
        var colWidth = this.GetColWidth(cell, width);
        endBorder = !this.layout.GetFillSymbols().IsUnified() && (cell.GetOffsetY() + cell.GetHeight() - 1) == this.docCols;
        this.PrependColStartBorder(stringBuilder, startBorder);
        txt = txt == null ? string.Empty : txt;
        stringBuilder.Append(endBorder ? txt : txt.PadRight(colWidth, ' '));
        this.AppendColEndBorder(stringBuilder, endBorder);
    }
    private int GetColWidth(int idx, bool startBorder, bool endBorder)
    {
        if (endBorder)
            return 1;
        return (this.GetCache()[idx] ?? 1) + (startBorder ? 1 : 2);
    }
    /// <summary>
    /// Sums the spanned widths, where a missing width counts as 1, and adds width (3 when padded:
    /// space, separator, space) for each inner join with non-empty columns on both sides; e.g.
    /// widths 4 and 5, padded, give 4 + 3 + 5 = 12.
    /// </summary>
    private int GetColWidth(RenderSettings cell, int width)
    {
        int childDims = 0;
        for (int i = 0; i < cell.GetHeight(); i++)
        {
            int childWidth = this.GetCache()[cell.GetOffsetY() + i] ?? 1;
            childDims = childDims + childWidth;
            bool startCell = !this.IsEmptyRow(cell.GetOffsetY() + i - 1);
            bool endCell = !this.IsEmptyRow(cell.GetOffsetY() + i);
            if (i > 0 && startCell && endCell)
                childDims += width;
        }
        return childDims;
    }
    /// <summary>
    /// Adds the leading space only in padded layouts, and never at the first column of a
    /// non-unified layout; AppendColEndBorder mirrors this on the right.
    /// </summary>
    private void PrependColStartBorder(StringBuilder stringBuilder, bool startBorder)
    {
        if (!this.layout.GetFillSymbols().IsPadded() || !this.layout.GetFillSymbols().IsUnified() && startBorder)
            return;
        stringBuilder.Append(' ');
    }
    private void AppendColEndBorder(StringBuilder stringBuilder, bool endBorder)
    {
        if (!this.layout.GetFillSymbols().IsPadded() || !this.layout.GetFillSymbols().IsUnified() && endBorder)
            return;
        stringBuilder.Append(' ');
    }
    /// <summary>
    /// Draws the line between two rows only when fill symbols are enabled: for each non-empty
    /// column a junction (unified layouts only), then a horizontal run or, where a cell crosses the
    /// line, its text, and a closing junction after the last column.
    /// </summary>
    private void GetFormattedRow(StringBuilder stringBuilder, AreaCollection row)
    {
        if (this.layout.GetFillSymbols().IsEnabled())
        {
            int startIdx = -1;
            int index = 0;
            while (index <= this.docCols)
            {
                if (this.IsEmptyRow(index))
                {
                    index++;
                    continue;
                }
                this.GetColStartBorder(stringBuilder, row, startIdx, index);
                this.GetColBorder(stringBuilder, row, index);
                startIdx = index;
                index++;
                this.GetColEndBorder(stringBuilder, row, startIdx, index);
                this.RowAgainstEmptyRowReached(stringBuilder, index);
            }
            if (stringBuilder.Length > 0)
                stringBuilder.AppendLine();
        }
    }
    private void RowAgainstEmptyRowReached(StringBuilder stringBuilder, int index)
    {
        bool unified = this.layout.GetFillSymbols().IsUnified();
        bool compact = this.layout.GetFillSymbols().IsCompact();
        if (unified)
            return;
        if (!compact && index <= this.docCols)
            stringBuilder.Append(this.layout.GetCornerSymbols().GetHorizontal());
    }
    private void GetColEndBorder(StringBuilder stringBuilder, AreaCollection row, int startIdx, int idx)
    {
        if (this.layout.GetFillSymbols().IsUnified() && idx > this.docCols)
            this.AppendJunction(stringBuilder, row, startIdx, idx);
    }
    private void GetColStartBorder(StringBuilder stringBuilder, AreaCollection row, int startIdx, int idx)
    {
        if (this.layout.GetFillSymbols().IsUnified())
            this.AppendJunction(stringBuilder, row, startIdx, idx);
    }
    /// <summary>
    /// Picks the glyph where up to four cells meet: upper ones from GetTarget(), lower ones from
    /// row, left at startIdx and right at idx. A startIdx of -1, an idx past docCols or a null row
    /// (the bottom border from GetDisplayName) leaves those corners null, marking an outer edge.
    /// </summary>
    private void AppendJunction(StringBuilder stringBuilder, AreaCollection row, int startIdx, int idx)
    {
        RenderSettings upperLeft = this.GetTarget() != null && startIdx > -1 ? this.GetTarget().FindAt(this.GetTarget().GetStartOffset(), startIdx) : null;
        RenderSettings upperRight = this.GetTarget() != null && idx <= this.docCols ? this.GetTarget().FindAt(this.GetTarget().GetStartOffset(), idx) : null;
        RenderSettings lowerLeft = row != null && startIdx > -1 ? row.FindAt(row.GetStartOffset(), startIdx) : null;
        RenderSettings lowerRight = row != null && idx <= this.docCols ? row.FindAt(row.GetStartOffset(), idx) : null;
        char border = this.layout.ResolveGlyph(upperLeft, upperRight, lowerLeft, lowerRight);
        Append(stringBuilder, border);
    }
    private void GetColBorder(StringBuilder stringBuilder, AreaCollection row, int idx)
    {
        RenderSettings curCell = this.GetTarget() != null ? this.GetTarget().FindAt(this.GetTarget().GetStartOffset(), idx) : null;
        RenderSettings nextCell = row != null ? row.FindAt(row.GetStartOffset(), idx) : null;
        // The same cell above and below means it spans the line, so its next text line replaces
        // the horizontal run.
        if (BorderGlyphResolver.AreSameCell(curCell, nextCell))
        {
            this.Append(stringBuilder, curCell, idx);
            return;
        }
        string txt = this.layout.BuildHorizontalRun(curCell, nextCell, this.GetCache()[idx] ?? 0);
        this.GetColText(stringBuilder, idx, txt);
    }
    /// <summary>
    /// Adds filler after the run: two characters for inner columns or in unified layouts, one at
    /// outer columns otherwise, matching the padding GetColWidth(int, bool, bool) adds; an
    /// all-whitespace run gets spaces so gaps stay blank.
    /// </summary>
    private void GetColText(StringBuilder stringBuilder, int idx, string cellText)
    {
        if (string.IsNullOrEmpty(cellText))
            return;
        stringBuilder.Append(cellText);
        char ch = string.IsNullOrEmpty(cellText.Trim()) ? ' ' : this.layout.GetCornerSymbols().GetHorizontal();
        if (this.layout.GetFillSymbols().IsUnified() || ((idx > 0) && (idx < this.docCols)))
        {
            stringBuilder.Append(ch);
            stringBuilder.Append(ch);
        }
        else
        {
            stringBuilder.Append(ch);
        }
    }
    /// <summary>
    /// Separator between two cells of one line: nothing at the outer edges of a non-unified layout,
    /// a resolved glyph when padded, otherwise a tab.
    /// </summary>
    private void GetRowSplitter(StringBuilder stringBuilder, AreaCollection row, int startIdx, int idx)
    {
        if (!this.layout.GetFillSymbols().IsUnified() && (idx == 0 || idx > this.docCols))
            return;
        if (this.layout.GetFillSymbols().IsPadded())
        {
            RenderSettings curCell = startIdx > -1 ? row.FindAt(row.GetStartOffset(), startIdx) : null;
            RenderSettings nextCell = row.FindAt(row.GetStartOffset(), idx);
            char border = this.layout.ResolveSeparator(curCell, nextCell);
            Append(stringBuilder, border);
        }
        else
        {
            stringBuilder.Append('\t');
        }
    }
    private void CacheRow(AreaCollection row)
    {
        if (row == null)
        {
            return;
        }
        this.docRows = 0;
        for (int idx = 0; idx < row.GetItemCount(); idx++)
        {
            RenderSettings cell = row[idx];
            if (cell != null && !this.IsEmptyRow(cell.GetOffsetY()))
            {
                this.docCols = Math.Max(this.docCols, cell.GetOffsetY() + cell.GetHeight() - 1);
                this.CacheCell(row, cell);
                this.docRows = Math.Max(this.cache[cell.GetOffsetY()].Count(), this.docRows);
            }
        }
        // An end offset, when set, overrides the longest text; the decrement then turns a count
        // into a last index, e.g. cursor counts 1 and 3 give 2, and an end offset of 4 gives 3.
        if (row.GetEndOffset().HasValue)
        {
            this.docRows = row.GetEndOffset().Value;
        }
        this.docRows--;
    }
    private void CacheCell(AreaCollection row, RenderSettings cell)
    {
        // A cursor is made when the start column has none, or replaced when the cell's X offset
        // equals the row's start offset; otherwise the old cursor stays and keeps giving the
        // cell's remaining lines.
        if (!this.cache.ContainsKey(cell.GetOffsetY()) || cell.GetOffsetX() == row.GetStartOffset())
        {
            int? width = null;
            for (int i = 0; i < cell.GetHeight(); i++)
            {
                int? colWidth = this.GetCache()[cell.GetOffsetY() + i];
                if (colWidth.HasValue)
                    width = (width ?? 0) + colWidth.Value;
            }
            this.cache[cell.GetOffsetY()] = new LineCursor(cell.GetLabel(), width);
        }
    }
}

internal sealed class XorStream : ByteStreamBase
{
    private readonly int password;
    private readonly Stream stream;
    public XorStream(Stream stream, int password)
    {
        this.stream = stream;
        // The password is XORed with a fixed constant once; only the low 8 bits of the result take
        // part in Decrypt.
        this.password = password ^ unchecked((int)0xDEADDE4D);
    }
    public Stream BaseStream()
    {
        return this.stream;
    }
    public override bool CanRead
    {
        get { return this.BaseStream().CanRead; }
    }
    public override bool CanSeek
    {
        get { return this.BaseStream().CanSeek; }
    }
    public override bool CanWrite
    {
        get { return this.BaseStream().CanWrite; }
    }
    public override void Flush()
    {
        this.BaseStream().Flush();
    }
    public override long Length
    {
        get { return this.BaseStream().Length; }
    }
    public override long Position
    {
        get { return this.BaseStream().Position; }
    }
    public override void SetPosition(long value)
    {
        this.BaseStream().Position = value;
    }
    /// <summary>
    /// One XOR serves both directions; the pattern is the low byte of key XOR position, e.g. with
    /// key low byte k, position 5 uses k ^ 5, and positions 256 apart share a pattern.
    /// </summary>
    private byte Decrypt(byte b, uint pos)
    {
        byte pattern = (byte)(this.password ^ (int)pos);
        return (byte)(b ^ pattern);
    }
    /// <summary>
    /// Transforms into a new buffer, leaving the caller's bytes unchanged; keys start at the
    /// position before the write, e.g. 3 bytes at position 10 use 10, 11 and 12.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        uint pos = (uint)this.Position;
        byte[] buf = new byte[count];
        for (uint i = 0; i < count; i++)
        {
            buf[i] = this.Decrypt(buffer[i + offset], pos + i);
        }
        this.BaseStream().Write(buf, 0, count);
    }
    /// <summary>
    /// Reads first, then transforms in place only the bytes actually read, keyed from the position
    /// before the read.
    /// </summary>
    public override int Read2(byte[] buffer, int offset, int count)
    {
        uint pos = (uint)this.Position;
        int read = this.BaseStream().Read(buffer, offset, count);
        for (int i = offset + read, j = offset; j < i; j++)
        {
            buffer[j] = this.Decrypt(buffer[j], pos++);
        }
        return read;
    }
    /// <summary>
    /// Maps 0, 1 and 2 to Begin, Current and End and returns the wrapped stream's new position; any
    /// other origin throws ArgumentException.
    /// </summary>
    public override long ReadValue(long offset, int origin)
    {
        SeekOrigin so;
        switch (origin)
        {
            case 0:
                so = SeekOrigin.Begin;
                break;
            case 1:
                so = SeekOrigin.Current;
                break;
            case 2:
                so = SeekOrigin.End;
                break;
            default:
                throw new ArgumentException();
        }
        return this.BaseStream().Seek(offset, so);
    }
    public override void WriteValue(long value)
    {
        this.BaseStream().SetLength(value);
    }
}
