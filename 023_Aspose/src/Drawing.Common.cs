/*
 * Holds several unrelated helpers for font, image and number handling. GlyphSubsetter reads a
 * TrueType loca table into byte offsets. It then either copies the selected glyf records into new
 * glyph, loca and outline streams, renumbering composite components, or decodes glyph outlines
 * recursively into Glyph2 objects. SampleCodec hands row reading and sample packing to a fresh
 * RgbSampleEncoder. Rational approximates floating values by a stepping search, and PackBitsReader
 * decodes PackBits runs from a buffered stream, carrying unfinished runs and literals across Read
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// ReadLoca must run before any glyph is copied or decoded, because both paths index glyphOffsets.
/// The three stream getters return null until WriteGlyphs has run.
/// </summary>
internal sealed class GlyphSubsetter
{
    private readonly BigEndianReader reader;

    /// <summary>
    /// When true, each loca entry is a 16-bit value holding half the byte offset: it is doubled on
    /// read and halved on write. Otherwise entries are 32-bit byte offsets.
    /// </summary>
    private readonly bool shortOffsets;

    /// <summary>
    /// Byte offsets from the start of the glyph table; entry i+1 minus entry i is the length of
    /// glyph i, so a zero difference marks an empty glyph.
    /// </summary>
    private int[] glyphOffsets;

    /// <summary>
    /// Start offset in glyphStream of each written glyph, plus one closing offset, so it holds one
    /// more entry than there are glyphs.
    /// </summary>
    private IntList newOffsets;

    private MemoryStream locaStream;

    private MemoryStream glyphStream;

    /// <summary>
    /// Receives, for each copied glyph, whatever the CodeMapper entry for its old index writes.
    /// </summary>
    private MemoryStream outlineStream;

    /// <summary>
    /// Glyph indices on the current ReadGlyph recursion path; a repeat means a composite reaches
    /// itself.
    /// </summary>
    private readonly HashSet<int> activeGlyphs = new ();

    internal GlyphSubsetter(BigEndianReader reader, bool shortOffsets)
    {
        this.reader = reader;
        this.shortOffsets = shortOffsets;
    }

    /// <summary>
    /// Bit values of the component flag word in a TrueType composite glyph; 16 is not listed.
    /// </summary>
    [Flags]
    private enum CompositeFlags
    {
        ArgsAreWords = 1,
        ArgsAreXYValues = 2,
        RoundXYToGrid = 4,
        HasScale = 8,
        MoreComponents = 32,
        HasXYScale = 64,
        HasTwoByTwo = 128,
        HasInstructions = 256,
    }

    internal MemoryStream GetLocaStream()
    {
        return locaStream;
    }

    internal MemoryStream GetGlyphStream()
    {
        return glyphStream;
    }

    internal MemoryStream GetOutlineStream()
    {
        return outlineStream;
    }

    /// <summary>
    /// Runs the three steps in order. The result is the offset list size minus its closing entry,
    /// that is, the glyph count written, which can exceed the starting size of glyphMap because
    /// CopyGlyphs adds missing composite components to it.
    /// </summary>
    internal int WriteGlyphs(TableRecord locaTable, TableRecord glyphTable, CodeMapper mapper, SortedPairList glyphMap)
    {
        ReadLoca(locaTable);
        CopyGlyphs(glyphTable, mapper, glyphMap);
        WriteLoca();
        return newOffsets.rmiFv() - 1;
    }

    /// <summary>
    /// Glyphs are decoded in ascending new-index order at scale 1. Each is keyed by its position in
    /// that order rather than by its new index.
    /// </summary>
    internal Dictionary<int, Glyph2> ReadGlyphs(TableRecord locaTable, TableRecord glyphTable, SortedPairList glyphMap, int glyphParameter)
    {
        ReadLoca(locaTable);
        Dictionary<int, Glyph2> glyphs = new ();
        SortedPairList inverted = InvertMap(glyphMap);
        for (int i = 0; i < inverted.GetCount(); i++)
        {
            Glyph2 glyph = new (glyphParameter);
            int glyphIndex = (int)inverted.GetValueAt(i);
            ReadGlyph(glyphIndex, glyphTable, glyph, 1f, 1f);
            glyphs[i] = glyph;
        }

        return glyphs;
    }

    /// <summary>
    /// The index is added to activeGlyphs before reading and removed in finally. A component may
    /// therefore appear in several sibling branches but never inside its own subtree. For example,
    /// if 5 lists 7 and 7 lists 5, the second visit to 5 throws.
    /// </summary>
    private void ReadGlyph(int glyphIndex, TableRecord glyphTable, Glyph2 glyph, float scaleX, float scaleY)
    {
        if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length)
        {
            throw new FontException("Glyph index out of range.");
        }

        if (!activeGlyphs.Add(glyphIndex))
        {
            throw new FontException("Composite glyph refers to itself.");
        }

        try
        {
            // Empty glyph, e.g. offsets[5] == offsets[6] == 100: no points are added.
            if (glyphIndex + 1 < glyphOffsets.Length && glyphOffsets[glyphIndex + 1] - glyphOffsets[glyphIndex] <= 0)
            {
                return;
            }

            reader.d().Position = glyphTable.c + glyphOffsets[glyphIndex];
            short contourCount = reader.ife();
            // Rewinds over the contour count so the chosen reader sees the glyph header from its
            // start.
            reader.d().Position -= 2L;
            if (contourCount < 0)
            {
                ReadCompositeGlyph(glyph, glyphTable, scaleX, scaleY);
                return;
            }

            ReadSimpleGlyph(glyph, scaleX, scaleY);
        }
        finally
        {
            activeGlyphs.Remove(glyphIndex);
        }
    }

    /// <summary>
    /// The glyph header is read first: the contour count is skipped and four values go to the
    /// glyph. Each component's scale is multiplied by the parent's, so nested composites compose
    /// their scales. Two-by-two matrix entries are read only to keep the stream aligned.
    /// </summary>
    private void ReadCompositeGlyph(Glyph2 glyph, TableRecord glyphTable, float parentScaleX, float parentScaleY)
    {
        reader.ife();
        glyph.d(reader.ife());
        glyph.v(reader.ife());
        glyph.c(reader.ife());
        glyph.t(reader.ife());
        CompositeFlags flags;
        do
        {
            int argument2;
            float scaleX = 1f;
            float scaleY = 1f;
            flags = (CompositeFlags)reader.iff();
            int argument1;
            // Components are read in order until a flag word lacks MoreComponents.
            int componentIndex = reader.iff();
            if ((flags & CompositeFlags.ArgsAreWords) != 0)
            {
                argument1 = reader.iff();
                argument2 = reader.iff();
            }
            else
            {
                argument1 = reader.ifj();
                argument2 = reader.ifj();
            }

            if ((flags & CompositeFlags.HasScale) != 0)
            {
                scaleX = ReadF2Dot14();
                scaleY = scaleX;
            }
            else if ((flags & CompositeFlags.HasXYScale) != 0)
            {
                scaleX = ReadF2Dot14();
                scaleY = ReadF2Dot14();
            }
            else if ((flags & CompositeFlags.HasTwoByTwo) != 0)
            {
                ReadF2Dot14();
                ReadF2Dot14();
                ReadF2Dot14();
                ReadF2Dot14();
            }

            // ReadGlyph moves the shared reader, so the position after this component's data is
            // saved and restored once recursion returns.
            long position = reader.d().Position;
            // Offsets are passed to the glyph only when both ArgsAreXYValues and RoundXYToGrid are
            // set, each multiplied by 10. For byte arguments, 254 becomes -2 and then -20. For a
            // word argument2 of 0xFFFE, (0xFFFE ^ 0xFFFF) + 1 = 2, giving -20.
            if ((flags & CompositeFlags.ArgsAreXYValues) != 0 && (flags & CompositeFlags.RoundXYToGrid) != 0)
            {
                if ((flags & CompositeFlags.ArgsAreWords) == 0)
                {
                    argument1 = (sbyte)argument1;
                    argument2 = (sbyte)argument2 * 10;
                }
                else if ((argument2 & 32768) != 0)
                {
                    argument2 = -((argument2 ^ 65535) + 1) * 10;
                }
                else
                {
                    argument2 *= 10;
                }

                glyph.myy().d((short)argument1 * 10, argument2);
            }

            ReadGlyph(componentIndex, glyphTable, glyph, scaleX * parentScaleX, scaleY * parentScaleY);
            reader.d().Position = position;
        } while ((flags & CompositeFlags.MoreComponents) != 0);

        // Composite instructions are skipped, not interpreted.
        if ((flags & CompositeFlags.HasInstructions) == 0)
        {
            return;
        }

        int instructionLength = reader.iff();
        reader.ifl(instructionLength);
    }

    /// <summary>
    /// Reads, in this order, the header, the contour end points, the instructions (skipped), the
    /// flags, all x values and then all y values. It then emits each point with scaled coordinates,
    /// the decoded entry 0 flag and an end-of-contour mark.
    /// </summary>
    private void ReadSimpleGlyph(Glyph2 glyph, float scaleX, float scaleY)
    {
        int contourCount = reader.ife();
        glyph.d(reader.ife());
        glyph.v(reader.ife());
        glyph.c(reader.ife());
        glyph.t(reader.ife());
        int[] endPoints = new int[contourCount];
        for (int i = 0; i < contourCount; i++)
        {
            endPoints[i] = reader.iff();
        }

        int pointCount = 0;
        for (int i = 0; i < endPoints.Length; i++)
        {
            // Takes one more than the largest end point seen. For end points {3, 7}: 1 + 3 = 4,
            // then 1 + 7 = 8 points.
            pointCount = 1 + (pointCount < endPoints[i] ? endPoints[i] : pointCount);
        }

        int instructionLength = reader.iff();
        reader.ifl(instructionLength);
        byte[] pointFlags = new byte[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            byte flag = reader.ifj();
            pointFlags[i] = flag;
            // When decoded entry 3 is set, the next byte says how many further points reuse this
            // flag.
            if (GlyphCodec.lux(pointFlags[i])[3])
            {
                int repeatCount = reader.ifj();
                // Keeps repeats inside the array. With 10 points at i = 7, at most 2 repeats fit.
                if (repeatCount > pointCount - 1 - i)
                {
                    throw new FontException("Glyph flag repeat count out of range.");
                }

                for (int r = 0; r < repeatCount; r++)
                {
                    i++;
                    pointFlags[i] = flag;
                }
            }
        }

        int[] xValues = new int[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            bool[] decoded = GlyphCodec.lux(pointFlags[i]);
            if (decoded[1])
            {
                // Short form: one unsigned byte, signed by decoded entry 4 (set means positive).
                xValues[i] = reader.ifj() * (decoded[4] ? 1 : -1);
            }
            else
            {
                // Long form reads a 16-bit value. With entry 4 set and no short form, nothing is
                // read and the value stays 0.
                xValues[i] = decoded[4] ? xValues[i] : reader.ife();
            }
        }

        int[] yValues = new int[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            bool[] decoded = GlyphCodec.lux(pointFlags[i]);
            if (decoded[2])
            {
                // Same scheme as x, using entries 2 and 5.
                yValues[i] = reader.ifj() * (decoded[5] ? 1 : -1);
            }
            else
            {
                yValues[i] = decoded[5] ? yValues[i] : reader.ife();
            }
        }

        int contour = 0;
        for (int i = 0; i < pointCount; i++)
        {
            bool[] decoded = GlyphCodec.lux(pointFlags[i]);
            // A point closes the current contour when its index equals that contour's end point.
            bool endOfContour = contour < endPoints.Length && endPoints[contour] == i;
            if (endOfContour)
            {
                contour++;
            }

            // Scaling happens per point, and the int cast truncates toward zero: 7 * 0.5 gives 3.
            glyph.myy().d((int)(xValues[i] * scaleX), (int)(yValues[i] * scaleY), decoded[0], endOfContour);
        }
    }

    /// <summary>
    /// Decodes 2.14 fixed point. The arithmetic shift keeps the sign of the integer part, and the
    /// low 14 bits add a positive fraction. 0x6000 gives 1 + 0.5 = 1.5, and 0xC000 (-16384) gives
    /// -1 + 0 = -1.0.
    /// </summary>
    private float ReadF2Dot14()
    {
        short value = reader.ife();
        int integer = value >> 14;
        float fraction = (value & 16383) / 16384f;
        return integer + fraction;
    }

    private void ReadLoca(TableRecord locaTable)
    {
        reader.d().Position = locaTable.c;
        if (shortOffsets)
        {
            // The entry count comes from t divided by the entry size; t = 20 gives 10 short or 5
            // long entries.
            int shortCount = locaTable.t / 2;
            glyphOffsets = new int[shortCount];
            for (int i = 0; i < shortCount; i++)
            {
                // A stored value of 50 becomes byte offset 100.
                glyphOffsets[i] = reader.iff() * 2;
            }

            return;
        }

        int longCount = locaTable.t / 4;
        glyphOffsets = new int[longCount];
        for (int i = 0; i < longCount; i++)
        {
            glyphOffsets[i] = reader.ifc();
        }
    }

    /// <summary>
    /// Writes newOffsets in the same entry width as the input. In short form each offset is halved,
    /// so 100 is written as 50.
    /// </summary>
    private void WriteLoca()
    {
        locaStream = new MemoryStream();
        BigEndianWriter writer = new (locaStream);
        if (shortOffsets)
        {
            for (int i = 0; i < newOffsets.rmiFv(); i++)
            {
                writer.v(newOffsets[i] / 2);
            }

            return;
        }

        for (int i = 0; i < newOffsets.rmiFv(); i++)
        {
            writer.d(newOffsets[i]);
        }
    }

    /// <summary>
    /// Walks new indices in ascending order and records each glyph's start offset. Simple glyphs
    /// are copied byte for byte. Composites are rebuilt with component indices renumbered. The loop
    /// bound re-reads the count of inverted, so components appended to it during the walk are
    /// copied too.
    /// </summary>
    private void CopyGlyphs(TableRecord glyphTable, CodeMapper mapper, SortedPairList glyphMap)
    {
        SortedPairList inverted = InvertMap(glyphMap);
        newOffsets = new IntList();
        glyphStream = new MemoryStream();
        BigEndianWriter writer = new (glyphStream);
        outlineStream = new MemoryStream();
        BigEndianWriter outlineWriter = new (outlineStream);
        for (int i = 0; i < inverted.GetCount(); i++)
        {
            newOffsets.Add((int)writer.d().Position);
            int glyphIndex = (int)inverted.GetValueAt(i);
            // Needs the following entry as well, because the glyph's length is the difference of
            // two offsets.
            if (glyphIndex < 0 || glyphIndex + 1 >= glyphOffsets.Length)
            {
                throw new FontException("Glyph index out of range.");
            }

            reader.d().Position = glyphTable.c + glyphOffsets[glyphIndex];
            int length = glyphOffsets[glyphIndex + 1] - glyphOffsets[glyphIndex];
            // Zero-length glyphs contribute only their offset entry, so their start equals the
            // next glyph's start.
            if (length > 0)
            {
                short contourCount = reader.ife();
                if (contourCount < 0)
                {
                    writer.v(contourCount);
                    // The eight header bytes after the contour count are copied unchanged.
                    byte[] bounds = reader.ifl(8);
                    writer.d(bounds, 0, bounds.Length);
                    CompositeFlags flags;
                    do
                    {
                        flags = (CompositeFlags)reader.iff();
                        writer.v((int)flags);
                        int oldIndex = reader.iff();
                        int newIndex;
                        // A null lookup means the component was not selected yet.
                        object mapped = glyphMap[oldIndex];
                        if (mapped != null)
                        {
                            newIndex = (int)mapped;
                        }
                        else
                        {
                            // The component takes one more than the last key of inverted. With new
                            // indices 0 to 4, it becomes 5 and is copied later in this loop.
                            newIndex = inverted.GetKeyAt(inverted.GetCount() - 1) + 1;
                            glyphMap.Add(oldIndex, newIndex);
                            inverted.Add(newIndex, oldIndex);
                        }

                        // Argument and transform bytes are copied unchanged; only the index
                        // changes. Output order is flags, index, arguments, as in the input.
                        byte[] arguments = reader.ifl(GetComponentDataSize(flags));
                        writer.v(newIndex);
                        writer.d(arguments, 0, arguments.Length);
                    } while ((flags & CompositeFlags.MoreComponents) != 0);

                    if ((flags & CompositeFlags.HasInstructions) != 0)
                    {
                        int instructionLength = reader.iff();
                        byte[] instructions = reader.ifl(instructionLength);
                        writer.v(instructionLength);
                        writer.d(instructions, 0, instructions.Length);
                    }
                }
                else
                {
                    // Simple glyph: rewinds over the contour count and copies the whole length.
                    reader.d().Position -= 2L;
                    byte[] glyphData = reader.ifl(length);
                    writer.d(glyphData, 0, glyphData.Length);
                }

                // When GlyphCodec.d reports true for the end position, one zero byte is appended
                // before the next offset is taken.
                if (GlyphCodec.d(writer.d().Position))
                {
                    writer.d((byte)0);
                }
            }

            // Outline data is written for every glyph, empty ones included.
            mapper.d(glyphIndex).d(outlineWriter);
        }

        // The closing offset lets the last glyph's length be derived.
        newOffsets.Add((int)writer.d().Position);
    }

    /// <summary>
    /// Counts the bytes that follow the flag word and glyph index: the arguments take 2 or 4, plus
    /// 2, 4 or 8 for the scale, checked in the same precedence ReadCompositeGlyph uses.
    /// ArgsAreWords with HasXYScale gives 4 + 4 = 8.
    /// </summary>
    private static int GetComponentDataSize(CompositeFlags flags)
    {
        int size;
        if ((flags & CompositeFlags.ArgsAreWords) != 0)
        {
            size = 4;
        }
        else
        {
            size = 2;
        }

        if ((flags & CompositeFlags.HasScale) != 0)
        {
            size += 2;
        }
        else if ((flags & CompositeFlags.HasXYScale) != 0)
        {
            size += 4;
        }
        else if ((flags & CompositeFlags.HasTwoByTwo) != 0)
        {
            size += 8;
        }

        return size;
    }

    /// <summary>
    /// Builds a list keyed by the old map's values with its keys as values, e.g. {10: 0, 3: 1}
    /// becomes {0: 10, 1: 3}.
    /// </summary>
    private static SortedPairList InvertMap(SortedPairList map)
    {
        SortedPairList inverted = new ();
        for (int i = 0; i < map.GetCount(); i++)
        {
            int key = map.GetKeyAt(i);
            int value = (int)map.GetValueAt(i);
            inverted.Add(value, key);
        }

        return inverted;
    }
}

/// <summary>
/// Reports 6 samples per pixel, and each read or pack call creates a new RgbSampleEncoder over
/// source.
/// </summary>
internal sealed class SampleCodec : CodecBase
{
    public SampleCodec(ByteSink sink) : base(sink)
    {
    }

    public override int GetSamplesPerPixel()
    {
        return 6;
    }

    public override void ReadRows(IntRect area, int[] pixels, PackedPoint start, PackedPoint end)
    {
        new RgbSampleEncoder(source).ReadRows(area, pixels, start, end);
    }

    public override void PackSamples(int[] samples, int sampleOffset, byte[] output, int outputOffset, int count)
    {
        new RgbSampleEncoder(source).PackSamples(samples, sampleOffset, output, outputOffset, count);
    }

    protected override byte[] PackToBytes(long[] samples)
    {
        int count = samples.Length;
        // Requests count * 3 * 2 bytes, so 4 samples need 24 bytes.
        byte[] bytes = rowBuffer.c(count * 3 * 2);
        jjiFd(samples, 0, bytes, 0, count);
        return bytes;
    }
}

[ArrayLayout(ClassKind.Class)]
internal sealed class Rational
{
    [Length]
    private readonly int denominator;

    [Length]
    private readonly int numerator;

    /// <summary>
    /// Leaves both fields 0, so AsDouble and AsSingle then divide 0 by 0.
    /// </summary>
    public Rational()
    {
    }

    /// <summary>
    /// A whole number: denominator 1.
    /// </summary>
    public Rational(int numerator)
    {
        this.numerator = numerator;
        denominator = 1;
    }

    [ConstructorMarker]
    public Rational(int numerator, int denominator)
    {
        this.numerator = numerator;
        this.denominator = denominator;
    }

    public int GetDenominator()
    {
        return denominator;
    }

    public int GetNumerator()
    {
        return numerator;
    }

    public float AsSingle()
    {
        return (float)numerator / denominator;
    }

    public double AsDouble()
    {
        return (double)numerator / denominator;
    }

    /// <summary>
    /// Starts at 1/1 and raises the numerator while below the target. Otherwise it adds one to the
    /// denominator and resets the numerator to the nearest whole multiple. For 0.75: 1/1, 2/2, 2/3,
    /// 3/3, then 3/4 matches.
    /// </summary>
    public static Rational FromDouble(double value, double tolerance)
    {
        int top = 1;
        int bottom = 1;
        double current = (double)top / bottom;
        while (Math.Abs(current - value) > tolerance)
        {
            if (current < value)
            {
                top++;
            }
            else
            {
                bottom++;
                top = (int)Math.Round(value * bottom);
            }

            current = (double)top / bottom;
        }

        return new Rational(top, bottom);
    }

    /// <summary>
    /// Uses a tolerance of 0.000001.
    /// </summary>
    public static Rational FromDouble(double value)
    {
        return FromDouble(value, 0.000001);
    }

    /// <summary>
    /// Same search as FromDouble, but value * bottom is computed in float before rounding.
    /// </summary>
    public static Rational FromSingle(float value, double tolerance)
    {
        int top = 1;
        int bottom = 1;
        double current = (double)top / bottom;
        while (Math.Abs(current - value) > tolerance)
        {
            if (current < value)
            {
                top++;
            }
            else
            {
                bottom++;
                top = (int)Math.Round((double)(value * bottom));
            }

            current = (double)top / bottom;
        }

        return new Rational(top, bottom);
    }

    public static Rational FromSingle(float value)
    {
        return FromSingle(value, 0.000001);
    }

    /// <summary>
    /// Joins the decimal value with numerator and denominator using looked-up format and separator
    /// strings.
    /// </summary>
    public override string ToString()
    {
        return AsDouble().ToString(ResourceCache.Lookup(596805368)) + ResourceCache.Lookup(596805345) + numerator + ResourceCache.Lookup(596737477) + denominator + ResourceCache.Lookup(596694332);
    }

    /// <summary>
    /// Compares fields exactly, so 1/2 and 2/4 are not equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is not Rational)
        {
            return false;
        }

        Rational other = (Rational)obj;
        return other != null ? other.numerator == numerator && other.denominator == denominator : other == null && this == null;
    }

    public override int GetHashCode()
    {
        // XOR of both fields, so 2/3 and 3/2 share hash 1.
        return numerator ^ denominator;
    }
}

internal sealed class Placeholder4
{
}

/// <summary>
/// Decodes PackBits. A header above 127 repeats the next byte 257 - header times, so 254 gives 3
/// copies. Any other header copies header + 1 literal bytes, so 2 gives 3 bytes. Output that does
/// not fit is kept in state and drained first on the next Read.
/// </summary>
internal sealed class PackBitsReader : DisposableBase
{
    private readonly ByteBuffer stream;

    private readonly byte[] readBuffer;

    /// <summary>
    /// Bytes of the encoded data not yet loaded into readBuffer, including the current fill.
    /// </summary>
    private long remaining;

    private int bufferLength;

    private int bufferPosition;

    private StreamState state;

    private byte[] pendingLiteral;

    private int pendingLiteralPosition;

    private byte repeatValue;

    private int repeatCount;

    /// <summary>
    /// Stream position where the next refill starts reading; FillBuffer passes it back to the
    /// stream before each read.
    /// </summary>
    private long streamPosition;

    public PackBitsReader(ByteBuffer stream, long length)
    {
        this.stream = stream;
        remaining = length;
        // Requests a buffer sized to the whole encoded length and fills it at once, recording how
        // many bytes arrived.
        readBuffer = Allocator.v(AllocationPolicy.Standard).aViFv<byte>(length);
        bufferLength = stream.sziFd(readBuffer);
        streamPosition = stream.sziFd();
    }

    public new ByteBuffer IsDisposed()
    {
        return stream;
    }

    /// <summary>
    /// count acts as the end index in destination, not a byte count, and is clipped to its length.
    /// A null destination only advances offset, which skips output. The return value is the final
    /// offset.
    /// </summary>
    public int Read(byte[] destination, int offset, int count)
    {
        if (destination != null)
        {
            count = Math.Min(count, destination.Length);
        }

        DrainPending(destination, ref offset, count);
        // New headers are decoded only when nothing is left pending after draining.
        if (state == 0)
        {
            while (offset < count && bufferLength > 0)
            {
                if (bufferPosition == bufferLength)
                {
                    FillBuffer();
                }

                byte header = readBuffer[bufferPosition++];
                if (header > 127)
                {
                    int runLength = 257 - header;
                    if (bufferPosition == bufferLength)
                    {
                        FillBuffer();
                    }

                    byte value = readBuffer[bufferPosition++];
                    // Writes what fits; e.g. a run of 100 with 30 slots left writes 30 and saves
                    // 70 as a pending run.
                    int written = Math.Min(runLength, count - offset);
                    if (destination != null)
                    {
                        for (int i = 0; i < written; i++)
                        {
                            destination[offset++] = value;
                        }
                    }
                    else
                    {
                        offset += written;
                    }

                    runLength -= written;
                    // Run finished, so the loop moves on to the next header.
                    if (runLength <= 0)
                    {
                        continue;
                    }

                    repeatValue = value;
                    repeatCount = runLength;
                    state = StreamState.Run;
                    break;
                }

                int literalLength = header + 1;
                int pendingIndex = 0;
                while (literalLength > 0)
                {
                    if (bufferPosition == bufferLength)
                    {
                        FillBuffer();
                    }

                    int chunk = Math.Min(bufferLength - bufferPosition, literalLength);
                    chunk = Math.Min(chunk, count - offset);
                    if (destination != null)
                    {
                        for (int i = 0; i < chunk; i++)
                        {
                            destination[offset++] = readBuffer[bufferPosition++];
                        }
                    }
                    else
                    {
                        offset += chunk;
                        bufferPosition += chunk;
                    }

                    literalLength -= chunk;
                    // Destination is full mid-literal. The rest of the literal is copied into
                    // pendingLiteral, and the buffer is refilled as needed until the literal is
                    // consumed.
                    if (literalLength > 0 && count == offset)
                    {
                        // Allocated once, at the first spill, sized to the literal bytes still
                        // owed.
                        if (pendingIndex == 0)
                        {
                            pendingLiteral = new byte[literalLength];
                            pendingLiteralPosition = 0;
                            state = StreamState.Literal;
                        }

                        chunk = Math.Min(bufferLength - bufferPosition, literalLength);
                        int index;
                        for (index = pendingIndex; index < chunk + pendingIndex; index++)
                        {
                            pendingLiteral[index] = readBuffer[bufferPosition++];
                        }

                        literalLength -= chunk;
                        pendingIndex = index;
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Rewinds to the start of the current buffer without reloading it.
    /// </summary>
    public void ResetBufferPosition()
    {
        bufferPosition = 0;
    }

    protected override void ReleaseManaged()
    {
        ((ResourcePool)(object)ResourcePool.d()).d(stream);
        base.ReleaseManaged();
    }

    /// <summary>
    /// Delivers saved literal bytes or run bytes before any new decoding. State returns to idle
    /// only when they are exhausted.
    /// </summary>
    private void DrainPending(byte[] destination, ref int offset, int count)
    {
        if (state == StreamState.Literal)
        {
            int available = Math.Min(count - offset, pendingLiteral.Length - pendingLiteralPosition);
            if (destination != null)
            {
                for (int i = 0; i < available; i++)
                {
                    destination[offset++] = pendingLiteral[pendingLiteralPosition++];
                }
            }
            else
            {
                offset += available;
                pendingLiteralPosition += available;
            }

            if (pendingLiteral.Length - pendingLiteralPosition != 0)
            {
                return;
            }

            state = StreamState.Idle;
            pendingLiteral = null;
            return;
        }

        if (state != StreamState.Run)
        {
            return;
        }

        int repeated = Math.Min(count - offset, repeatCount);
        if (destination != null)
        {
            for (int i = 0; i < repeated; i++)
            {
                destination[offset++] = repeatValue;
            }
        }
        else
        {
            offset += repeated;
        }

        repeatCount -= repeated;
        if (repeatCount == 0)
        {
            state = StreamState.Idle;
        }
    }

    private void FillBuffer()
    {
        // Subtracts the bytes just consumed. Refilling when nothing remains, or getting fewer
        // bytes than requested, throws.
        remaining -= bufferLength;
        long size = Math.Min(remaining, readBuffer.Length);
        if (size <= 0)
        {
            throw new DecodeException3(ResourceCache.Lookup(596714968));
        }

        bufferPosition = 0;
        stream.sziFd(streamPosition);
        bufferLength = stream.sziFd(readBuffer, 0, (int)size);
        streamPosition += bufferLength;
        if (bufferLength != size)
        {
            throw new DecodeException3(ResourceCache.Lookup(596714752));
        }
    }
}

/// <summary>
/// Overlays a float and a uint at offset 0. The static constructor writes a fixed float and records
/// in IsExpectedLayout whether the bits match a fixed pattern.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct FloatBits
{
    public static bool IsExpectedLayout;

    [FieldOffset(0)]
    private uint bits;

    [FieldOffset(0)]
    private float value;

    static FloatBits()
    {
        FloatBits probe = default (FloatBits);
        probe.value = 8.167903e+07f;
        IsExpectedLayout = probe.bits == 1285278295U;
    }
}
