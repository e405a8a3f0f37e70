/*
 * Holds separate helpers that share no state. Static checks classify a graphic by its kind and its
 * field counts. CollectColumnValues and AddValue count entries or add numbers to a list. A stream
 * copies each write to two targets, and a record reads a capped table of 32-bit offsets.
 * LineBuilder expects text to be appended to its text buffer, then FlushPendingRun and CommitLine
 * to close runs and lines, and its getters to be read once all lines are committed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
internal sealed class ValueKinds
{
    /// <summary>
    /// Returns true only for kinds 2 through 11. Every other kind, including 0, 1 and anything from
    /// 12 up, gives false.
    /// </summary>
    internal static bool IsCoreKind(SheetGraphic graphic)
    {
        ChartType3 kind = graphic.GetKind();
        switch (kind)
        {
            case (ChartType3)2:
            case (ChartType3)3:
            case (ChartType3)4:
            case (ChartType3)5:
            case (ChartType3)6:
            case (ChartType3)7:
            case (ChartType3)8:
            case (ChartType3)9:
            case (ChartType3)10:
            case (ChartType3)11:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts the same kinds 2–11 as IsCoreKind, then checks field counts. More than one column
    /// field fails. Exactly one column field passes only with at least two data fields and that
    /// field being the active field item. No column fields passes with at most one data field.
    /// Example: 0 column and 1 data field gives true; 1 column and 1 data field gives false.
    /// </summary>
    internal static bool IsSimpleWrapper(SheetGraphic graphic)
    {
        ChartType3 kind = graphic.GetKind();
        switch (kind)
        {
            case (ChartType3)2:
            case (ChartType3)3:
            case (ChartType3)4:
            case (ChartType3)5:
            case (ChartType3)6:
            case (ChartType3)7:
            case (ChartType3)8:
            case (ChartType3)9:
            case (ChartType3)10:
            case (ChartType3)11:
                if (graphic.ColumnFields().cbmm() > 1)
                    return false;
                if (graphic.ColumnFields().cbmm() == 1)
                {
                    // The casts to object make this a reference comparison, so a distinct but
                    // equal field item does not match.
                    if (graphic.DataFields().cbmm() <= 1 || (object)graphic.ColumnFields()[0] != (object)graphic.ActiveFieldItem())
                        return false;
                }
                else
                {
                    if (graphic.DataFields().cbmm() > 1)
                        return false;
                }

                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Requires exactly one data field. With no column fields only kind 1 qualifies. Otherwise
    /// kinds 0, 1 and 12 through 21 qualify, which leaves out the 2–11 range that the two checks
    /// above accept.
    /// </summary>
    internal static bool IsLeafValue(SheetGraphic graphic)
    {
        if (graphic.DataFields().cbmm() != 1)
            return false;
        if (graphic.ColumnFields().cbmm() == 0)
            return graphic.GetKind() == (ChartType3)1;
        ChartType3 kind = graphic.GetKind();
        switch (kind)
        {
            case (ChartType3)0:
            case (ChartType3)1:
            case (ChartType3)12:
            case (ChartType3)13:
            case (ChartType3)14:
            case (ChartType3)15:
            case (ChartType3)16:
            case (ChartType3)17:
            case (ChartType3)18:
            case (ChartType3)19:
            case (ChartType3)20:
            case (ChartType3)21:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Adds the editor's value to values as a boxed double and bumps count, depending on the value
    /// type. Types 1 and 3 are neither added nor counted, and type 8 is counted without being
    /// added. Type 32 is the only case that returns false, and any unlisted type returns true
    /// untouched.
    /// </summary>
    internal static bool AddValue(ArrayList values, CellEditor editor, ref int count)
    {
        switch (editor.GetValueType())
        {
            case (CellKind3)1:
            case (CellKind3)3:
                return true;
            case (CellKind3)2:
            case (CellKind3)4:
                values.Add(editor.GetDouble());
                ++count;
                return true;
            case (CellKind3)8:
                ++count;
                return true;
            case (CellKind3)16:
                // Booleans become numbers, so a true value adds 1.0 and raises count by one.
                values.Add(editor.GetBool() ? 1.0 : 0.0);
                ++count;
                return true;
            case (CellKind3)32:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Walks the candidates for the column index from column.brvp(). Function 1 counts every entry
    /// not of kind 4, function 6 counts only kind-1 entries, and any other function adds values to
    /// the returned list. Candidates with akqs set are passed over only when skipFlagged is true.
    /// </summary>
    internal static System.Collections.ArrayList CollectColumnValues(List<Candidate> candidates, bool skipFlagged, ColumnInfo5 column, bool[] usePivotItems, ColumnInfo function, EntryBase entry, out int count, out bool hasInvalid)
    {
        count = 0;
        hasInvalid = false;
        int index1 = column.brvp();
        ArrayList arrayList = new ArrayList();
        // An index outside usePivotItems returns the empty list with count 0 and hasInvalid false.
        if (index1 < 0 || index1 >= usePivotItems.Length)
            return arrayList;
        // With this column's flag set, each candidate entry is resolved through vvu() into the
        // child field's Points list, and the kind and value are read from that point instead.
        if (usePivotItems[index1])
        {
            ColumnDefs points = ((PivotField)entry.Children[index1]).Points;
            if (points == null || points.Count == 0)
            {
                count = 0;
                return arrayList;
            }

            for (int index2 = 0; index2 < candidates.Count; ++index2)
            {
                Candidate candidate = candidates[index2];
                if (!skipFlagged || !candidate.akqs)
                {
                    if (candidate.akqr[index1] != null)
                    {
                        int index3 = candidate.akqr[index1].vvu();
                        // Point indexes at or past Points.Count are skipped without counting or
                        // setting hasInvalid.
                        if (index3 < points.Count)
                        {
                            ColumnDef columnDef = points[index3];
                            // Kind-4 entries are ignored under every function: not counted, not
                            // added and not marked invalid.
                            if (columnDef.syk() != (ValueKind6)4)
                            {
                                switch (function)
                                {
                                    case (ColumnInfo)1:
                                        ++count;
                                        break;
                                    case (ColumnInfo)6:
                                        if (columnDef.syk() == (ValueKind6)1)
                                        {
                                            ++count;
                                            break;
                                        }

                                        break;
                                    default:
                                        switch (columnDef.syk())
                                        {
                                            case (ValueKind6)1:
                                                arrayList.Add(columnDef.syn());
                                                ++count;
                                                break;
                                            case (ValueKind6)3:
                                                // Kind-3 values pass through DateConverter3.bbyy
                                                // with false before being added, so the list holds
                                                // only syn() results and these converted values.
                                                arrayList.Add((object)DateConverter3.bbyy(columnDef.akkf(), false));
                                                ++count;
                                                break;
                                            default:
                                                // Any other kind leaves count unchanged but sets
                                                // hasInvalid, and the loop still goes on with the
                                                // remaining candidates.
                                                hasInvalid = true;
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Without the flag, the candidate entry itself carries the kind and value. The same
            // count, add and invalid rules apply as in the branch above.
            for (int index = 0; index < candidates.Count; ++index)
            {
                Candidate candidate = candidates[index];
                if (!skipFlagged || !candidate.akqs)
                {
                    CellValue5 cellValue = candidate.akqr[index1];
                    if (cellValue != null && cellValue.lqw() != (ValueKind6)4)
                    {
                        switch (function)
                        {
                            case (ColumnInfo)1:
                                ++count;
                                break;
                            case (ColumnInfo)6:
                                if (cellValue.lqw() == (ValueKind6)1)
                                {
                                    ++count;
                                    break;
                                }

                                break;
                            default:
                                switch (cellValue.lqw())
                                {
                                    case (ValueKind6)1:
                                        arrayList.Add((object)cellValue.vvv());
                                        ++count;
                                        break;
                                    case (ValueKind6)3:
                                        arrayList.Add((object)DateConverter3.bbyy(cellValue.afvr(), false));
                                        ++count;
                                        break;
                                    default:
                                        hasInvalid = true;
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
        }

        return arrayList;
    }
}
/// <summary>
/// Only Close, Write and WriteByte are overridden here, each passing the call to both streams given
/// to the constructor.
/// </summary>
internal sealed class TeeStream4 : StreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream primary;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream secondary;

    public TeeStream4(Stream first, Stream second)
    {
        primary = first;
        secondary = second;
    }

    public override void Close()
    {
        // Closing the tee closes both inner streams before the base close runs.
        StreamUtil.CloseStream(primary);
        StreamUtil.CloseStream(secondary);
        base.Close();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes go to primary first, so if that write throws, secondary never receives the bytes.
        primary.Write(buffer, offset, count);
        secondary.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        primary.WriteByte(value);
        secondary.WriteByte(value);
    }
}
internal sealed class OffsetTable : BinaryRecord
{
    internal uint[] Offsets;

    internal OffsetTable(BinaryRecord record)
      : base(record)
    {
        // Reads the declared entry count at byte 8, then caps it by how many 8-byte entries fit
        // from byte 12 on. Example: a 36-byte record allows (36-16)/8+1 = 3 entries, at offsets
        // 12, 20 and 28, so a declared count of 5 becomes 3. Under 16 bytes the table is empty.
        uint index1 = BinaryUtil.ReadUInt32(this.axty, 8U);
        uint available = this.axty.Length >= 16 ? (uint)((this.axty.Length - 16) / 8 + 1) : 0U;
        if (index1 > available)
            index1 = available;
        this.Offsets = new uint[(int)index1];
        for (uint index2 = 0; index2 < index1; ++index2)
            this.Offsets[(int)index2] = BinaryUtil.ReadUInt32(this.axty, (uint)(12 + 8 * (int)index2));
    }
}
/// <summary>
/// Holds values only; the index fields start at -1 and both lists start empty, and nothing in this
/// type sets or checks them.
/// </summary>
internal sealed class Segment
{
    internal double StartValue;

    internal double EndValue;

    internal bool IsStartSet;

    internal bool IsEndSet;

    internal string Name;

    internal int StartIndex = -1;

    internal int EndIndex = -1;

    internal ArrayList Items = new ArrayList();

    internal ArrayList Children = new ArrayList();

    internal int ParentIndex = -1;

    public Segment()
    {
    }
}
internal sealed class LineBuilder
{
    /// <summary>
    /// Sum of the literal lengths of all committed lines.
    /// </summary>
    private int totalLength;

    /// <summary>
    /// Literal length accumulated by flushed runs since the last commit.
    /// </summary>
    private int currentLength;

    /// <summary>
    /// Output length at the last commit, used by the next reversed commit.
    /// </summary>
    private int lastLineEnd;

    private readonly FormatContext context;

    private readonly StringBuilder textBuilder;

    private readonly StringBuilder outputBuilder;

    private readonly ArrayList runGroups = new ArrayList();

    private readonly ArrayList groupOffsets = new ArrayList();

    /// <summary>
    /// One literal length per committed line, in commit order.
    /// </summary>
    private readonly IntList breakPositions = new IntList(4);

    private readonly StyleTracker styleState = new StyleTracker();

    private readonly ArrayList pendingRuns = new ArrayList();

    private readonly IntList pendingOffsets = new IntList(4);

    /// <summary>
    /// The wrapPositions count at each commit, marking where each line's wrap entries end.
    /// </summary>
    private readonly IntList lineStarts = new IntList(4);

    private readonly IntList wrapPositions = new IntList(4);

    private readonly ArrayList spanBounds = new ArrayList();

    /// <summary>
    /// Span marks for the current line: a start is stored as the output length, an end as minus
    /// that length minus one.
    /// </summary>
    private readonly IntList pendingSpans = new IntList(8);

    internal LineBuilder(FormatContext context, StringBuilder text, StringBuilder output)
    {
        this.context = context;
        this.textBuilder = text;
        this.outputBuilder = output;
    }

    /// <summary>
    /// Turns the buffered text into one TemplateFormatter, clears the buffer and adds the literal
    /// length to the current line. It then queues the formatter with the output length at that
    /// moment. An empty buffer does nothing.
    /// </summary>
    internal void FlushPendingRun()
    {
        if (this.textBuilder.Length < 1)
            return;
        TemplateFormatter formatter = new TemplateFormatter(this.context, this.textBuilder.ToString());
        this.textBuilder.Length = 0;
        this.currentLength += formatter.GetLiteralLength();
        if (formatter.GetPartStyles() != null)
        {
            foreach (int num in formatter.GetPartStyles())
                this.wrapPositions.Add(num);
        }

        this.pendingRuns.Add((object)formatter);
        this.pendingOffsets.Add(this.outputBuilder.Length);
    }

    /// <summary>
    /// Closes the current line: flushes text, records its length and stores its formatters with
    /// offsets taken from position. Forward gives offset minus position, reversed gives position
    /// minus offset. Example: offsets 10 and 14 with position 8 give 2 and 6; reversed with
    /// position 20 they give 10 and 6.
    /// </summary>
    internal void CommitLine(bool reversed, int position)
    {
        this.FlushPendingRun();
        this.styleState.anqb(reversed);
        this.breakPositions.Add(this.currentLength);
        this.totalLength += this.currentLength;
        this.currentLength = 0;
        this.lineStarts.Add(this.wrapPositions.GetCount());
        if (this.pendingRuns.Count > 0)
        {
            TemplateFormatter[] formatterArray = new TemplateFormatter[this.pendingRuns.Count];
            int[] numArray = new int[formatterArray.Length];
            for (int index = 0; index < formatterArray.Length; ++index)
            {
                formatterArray[index] = (TemplateFormatter)this.pendingRuns[index];
                numArray[index] = reversed ? position - this.pendingOffsets[index] : this.pendingOffsets[index] - position;
            }

            // An edge run lying on the line boundary gets int.MaxValue instead. When reversed,
            // that is the first run if it started where the previous line ended. Otherwise it is
            // the last run if it started at the current end of output.
            if (reversed)
            {
                if (numArray[0] == position - this.lastLineEnd)
                    numArray[0] = int.MaxValue;
            }
            else if (numArray[numArray.Length - 1] == this.outputBuilder.Length - position)
                numArray[numArray.Length - 1] = int.MaxValue;
            this.runGroups.Add((object)formatterArray);
            this.groupOffsets.Add((object)numArray);
            this.pendingRuns.Clear();
            this.pendingOffsets.Clear();
        }
        else
        {
            // Null entries keep runGroups, groupOffsets and spanBounds aligned by line index with
            // breakPositions.
            this.runGroups.Add((object)null);
            this.groupOffsets.Add((object)null);
        }

        if (this.pendingSpans.GetCount() > 0)
        {
            int[] numArray = new int[this.pendingSpans.GetCount()];
            for (int index = 0; index < numArray.Length; ++index)
            {
                int num = this.pendingSpans[index];
                // Starts and ends are rebased on position, keeping their sign where the result
                // allows. Example: a start at 10 and an end at 12 (stored as -13) give 5 and -8
                // forward with position 5. Reversed with position 20 they give 9 and -8.
                numArray[index] = num >= 0 ? (reversed ? -num - 1 + position : num - position) : (reversed ? -num - 1 - position : num + position);
            }

            this.pendingSpans.Clear();
            this.spanBounds.Add((object)numArray);
        }
        else
            this.spanBounds.Add((object)null);
        this.lastLineEnd = this.outputBuilder.Length;
    }

    /// <summary>
    /// Ends are stored as minus length minus one, so an end at output length 0 becomes -1 and
    /// cannot be mistaken for a start at 0.
    /// </summary>
    internal void MarkSpanEnd(bool isStart)
    {
        if (isStart)
            this.pendingSpans.Add(this.outputBuilder.Length);
        else
            this.pendingSpans.Add(-this.outputBuilder.Length - 1);
    }

    internal StringBuilder GetTextBuilder()
    {
        return this.textBuilder;
    }

    internal StringBuilder GetOutputBuilder()
    {
        return this.outputBuilder;
    }

    internal int GetTotalLength()
    {
        return this.totalLength;
    }

    /// <summary>
    /// Returns null before any commit. After that, lines committed without runs appear as null
    /// entries.
    /// </summary>
    internal TemplateFormatter[][] GetRunGroups()
    {
        if (this.runGroups.Count <= 0)
            return (TemplateFormatter[][])null;
        TemplateFormatter[][] formatterArray = new TemplateFormatter[this.runGroups.Count][];
        for (int index = 0; index < formatterArray.Length; ++index)
        {
            if (this.runGroups[index] != null)
                formatterArray[index] = (TemplateFormatter[])this.runGroups[index];
        }

        return formatterArray;
    }

    /// <summary>
    /// Tests runGroups rather than groupOffsets for emptiness, which works because CommitLine adds
    /// to both lists together.
    /// </summary>
    internal int[][] GetGroupOffsets()
    {
        if (this.runGroups.Count <= 0)
            return (int[][])null;
        int[][] numArray = new int[this.groupOffsets.Count][];
        for (int index = 0; index < numArray.Length; ++index)
        {
            if (this.groupOffsets[index] != null)
                numArray[index] = (int[])this.groupOffsets[index];
        }

        return numArray;
    }

    internal int[] GetBreakPositions()
    {
        return this.runGroups.Count <= 0 ? (int[])null : this.breakPositions.ToArray(true);
    }

    internal BitArrayBase GetStyleState()
    {
        return this.runGroups.Count <= 0 ? (BitArrayBase)null : this.styleState.anqc();
    }

    /// <summary>
    /// Returns null unless some formatter reported part styles, even after lines were committed.
    /// </summary>
    internal int[] GetWrapPositions()
    {
        return this.wrapPositions.GetCount() <= 0 ? (int[])null : this.wrapPositions.ToArray(true);
    }

    /// <summary>
    /// Depends on the wrap position count, so line starts come back as null whenever
    /// GetWrapPositions does, though one entry is added per commit.
    /// </summary>
    internal int[] GetLineStarts()
    {
        return this.wrapPositions.GetCount() <= 0 ? (int[])null : this.lineStarts.ToArray(true);
    }

    /// <summary>
    /// One entry per committed line, with null for lines that had no span marks.
    /// </summary>
    internal int[][] GetSpanBounds()
    {
        if (this.spanBounds.Count <= 0)
            return (int[][])null;
        int[][] numArray = new int[this.spanBounds.Count][];
        for (int index = 0; index < numArray.Length; ++index)
        {
            if (this.spanBounds[index] != null)
                numArray[index] = (int[])this.spanBounds[index];
        }

        return numArray;
    }
}
