/*
 * Holds small parts of a drawing library: readers that rebuild records from binary streams, a
 * writer that turns a brush record into bytes, a pixel writer that drops its input, a text layout
 * step, a typed list and an exception. Each header reader wraps the state it is given in a new
 * record, reads one number from the stream and hands the new record back through the ref argument.
 * The text layout reads its format flags once, fits the box to whole lines, then fills paragraph
 * after paragraph and moves the box top down past the lines each one placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

internal sealed class RecordReader4 : RecordReaderBase
{
    public RecordReader4()
    {
    }

    /// <summary>
    /// Fields are read in stream order: brush data first, then a 32-bit value, then exactly one
    /// child record from PageRecordReader.
    /// </summary>
    internal override RecordBase Read(global::System.IO.BinaryReader reader)
    {
        RegionHandle region = new RegionHandle();
        ((Descriptor)region).d(BrushDataReader.d(reader));
        region.d(reader.ReadUInt32());
        ShapeChild[] children = new[] { (ShapeChild)new PageRecordReader().Read(reader) };
        region.d(children);
        return region;
    }
}

/// <summary>
/// Every method ignores its arguments, so pixels sent here go nowhere.
/// </summary>
internal sealed class NoOpSink : PixelWriter
{
    public NoOpSink() 
    {
    }

    public override void WriteRow(int x, int y, byte[] values, short[] runs)
    {
    }

    public override void WriteSample(int x, int y, int value)
    {
    }

    public override void WriteSampleByte(int x, int y, int value, byte extra)
    {
    }
}

internal sealed class HeaderReader3 : HeaderReaderBase
{
    public HeaderReader3()
    {
    }

    /// <summary>
    /// Always returns true. The BinaryReader is not disposed, so the stream stays open for the
    /// caller.
    /// </summary>
    internal override bool TryRead(ref StateBase state, global::System.IO.Stream stream)
    {
        StyleHeaderRecord header = new StyleHeaderRecord(state);
        var reader = new global::System.IO.BinaryReader(stream);
        header.d(reader.ReadUInt16());
        state = header;
        return true;
    }
}

/// <summary>
/// Lays text out within a box, using format.c() as the height of one line throughout.
/// </summary>
internal sealed class TextLayout
{
    private readonly RunStyle style;
    private readonly LayoutFormat format;
    private readonly bool firstOption;
    private readonly bool secondOption;
    private readonly bool thirdOption;
    private readonly StringFormatFlagsKind flags;
    private readonly TextAlignment alignment;
    private readonly float? tabWidth;

    public TextLayout(RunStyle style, bool firstOption, bool secondOption, bool thirdOption, StringFormatFlagsKind flags, TextAlignment alignment, float? tabWidth)
    {
        this.style = style;
        this.format = style.d();
        this.firstOption = firstOption;
        this.secondOption = secondOption;
        this.thirdOption = thirdOption;
        this.flags = flags;
        this.alignment = alignment;
        this.tabWidth = tabWidth;
    }

    public ReadOnlyCollection<ParagraphCollection> Layout(string text, ArcBounds bounds)
    {
        ArcBounds area;
        var paragraphs = new List<ParagraphCollection>();
        // Vertical text is not handled, so it returns an empty collection.
        bool horizontal = (this.flags & StringFormatFlagsKind.DirectionVertical) != StringFormatFlagsKind.DirectionVertical;
        if (!horizontal) return paragraphs.AsReadOnly();

        bool limitLines;
        int wholeLines;
        List<TextLine> lines;
        bool singleLine;
        LayoutOptions options;
        float tabSize;

        TextLine line;

        ScanResult direction = (this.flags & StringFormatFlagsKind.DirectionRightToLeft) == StringFormatFlagsKind.DirectionRightToLeft ? ScanResult.RightToLeft : ScanResult.LeftToRight;
        singleLine = (this.flags & StringFormatFlagsKind.NoWrap) == StringFormatFlagsKind.NoWrap;
        limitLines = (this.flags & StringFormatFlagsKind.LineLimit) == StringFormatFlagsKind.LineLimit;
        bool measureTrailingSpaces = (this.flags & StringFormatFlagsKind.MeasureTrailingSpaces) == StringFormatFlagsKind.MeasureTrailingSpaces;
        // The box is copied, and all changes below are made on the copy.
        area = new ArcBounds(bounds.din, bounds.dio, bounds.dip, bounds.n);
        if (horizontal)
        {
            // A box with no positive c() becomes unbounded on both edges and forces one line per
            // paragraph. A non-positive t() only frees the bottom edge.
            if (area.c() <= 0) { area.dip = int.MaxValue; area.n = int.MaxValue; singleLine = true; limitLines = false; }
            else if (area.t() <= 0) { area.n = int.MaxValue; limitLines = false; }
            if (this.alignment != TextAlignment.None && area.n < int.MaxValue)
            {
                // The bottom edge snaps to whole lines. If t() is 50 and the line height is 12,
                // that gives 4.17 lines. The leftover 2 is not more than 3, so n becomes dio + 48.
                // A t() of 54 leaves 6, so n becomes dio + 60.
                var lineCount = area.t() / this.format.c();
                wholeLines = (int)lineCount;
                if ((lineCount - wholeLines) * this.format.c() > 0.25 * this.format.c()) { area.n = area.dio + (wholeLines + 1) * this.format.c(); }
                else { area.n = area.dio + wholeLines * this.format.c(); }
            }
        }

        var builder = new LayoutOptions();
        builder.d(this.format);
        builder.d(this.style);
        builder.d(this.secondOption);
        builder.v(this.firstOption);
        builder.c(measureTrailingSpaces);
        builder.t(this.thirdOption);
        options = builder;
        int visibleLines;
        // With no tab width given, a tab is four times format.m().
        tabSize = this.tabWidth ?? this.format.m() * 4f;

        foreach (ParagraphCollection paragraph in new LayoutEnumerator(new TextSource(text), direction))
        {
            // Under LineLimit the box is cut to a whole number of lines, never fewer than one. It
            // is worked out again for each paragraph because dio moves down.
            if (limitLines && area.t() > 0) { visibleLines = Math.Max((int)(area.t() / this.format.c()), (int)1); area.n = area.dio + this.format.c() * visibleLines; }
            // Stops once no height remains, so later paragraphs are dropped.
            if (area.t() <= 0) break;
            // A paragraph is kept only if at least one line was placed in it.
            if (singleLine) { line = LineLayout.LayoutLine(paragraph, area, options, tabSize); if (line != null) { paragraph.ipu().Add(line); paragraphs.Add(paragraph); } }
            else { lines = LineLayout.LayoutLines(paragraph, area, options, tabSize); if (lines != null && lines.Count > 0) { paragraph.ipu().AddRange(lines); paragraphs.Add(paragraph); } }
            // The next paragraph starts below the lines just placed.
            if (horizontal) { if (paragraph.ipu().Count > 0) { area = new ArcBounds(area.din, area.dio + paragraph.ipu().Count * this.format.c(), area.dip, area.n); } }
        }

        return paragraphs.AsReadOnly();
    }

    public ReadOnlyCollection<TextLine> LayoutLines(string text, ArcBounds bounds)
    {
        var result = new List<TextLine>();
        // Puts the lines of all paragraphs into one flat list in paragraph order.
        foreach (var paragraph in Layout(text, bounds)) result.AddRange(paragraph.ipu());
        return result.AsReadOnly();
    }
}

internal sealed class RecordWriter7 : QuadRecordWriterBase
{
    public RecordWriter7()
    {
    }

    internal override void Write(global::System.IO.BinaryWriter writer, AffineTransform2 record)
    {
        // A record that is not a BrushStyle throws InvalidCastException here.
        BrushStyle brush = (BrushStyle)record;
        writer.Write(brush.d());
        // These two values are narrowed to 16 bits. The order of all writes is the byte layout a
        // reader must follow.
        writer.Write((ushort)brush.nej());
        writer.Write((ushort)brush.nek());
        writer.Write(brush.v());
        writer.Write(brush.c());
        writer.Write(brush.t());
        writer.Write(brush.n());
        writer.Write(brush.B());
        writer.Write(brush.nel());
        writer.Write(brush.nem());
        writer.Write(brush.nen());
        writer.Write(brush.neo());
    }
}

/// <summary>
/// The constructor is internal, so only this library creates instances. Callers add and index
/// PointBase entries.
/// </summary>
public sealed class EntryCollection2 : CollectionBase
{
    internal EntryCollection2() 
    {
    }

    public void Add(PointBase entry)
    {
      this.List.Add(entry);
    }

    public PointBase this[int index]
    {
      get
      {
        // Throws ArgumentOutOfRangeException for an index outside the list.
        return (PointBase) this.List[index];
      }
    }
}

internal sealed class FlagsReader : HeaderReaderBase2
{
    public FlagsReader()
    {
    }

    internal override bool ReadFlags(ref FileHeader3 header, global::System.IO.Stream stream)
    {
        FlagsHeader flagsHeader = new FlagsHeader(header);
        var reader = new global::System.IO.BinaryReader(stream);
        // Reads a 32-bit value as FillMode2 with no range check, and always returns true.
        flagsHeader.d((FillMode2)reader.ReadUInt32());
        header = flagsHeader;
        return true;
    }
}

/// <summary>
/// Only passes its message and inner exception on to the base type.
/// </summary>
[MarkerAttribute3]
internal sealed class CacheException : ExceptionBase2
{
    public CacheException(string message) : base(message)
    {
    }

    public CacheException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
