/*
 * Wraps an IDocumentWriter and forwards Width, Height and GetTile to it unchanged. WriteStart
 * simply calls WriteEnd, and WriteEnd lets the source produce the integer sample block first. It
 * then rewrites that block in place when a CompactRecord yields a shift for the current component
 * and the left coordinate. Create decides whether a CompactRecord is attached at all.
 */
using System;

internal sealed class BitPackedWrapper : BaseMapper, IDocumentWriter, IIndexable, IMapperSource
{
    CompactRecord m_colors;
    IDocumentWriter m_source;

    public BitPackedWrapper(IDocumentWriter source, CompactRecord colors) : base(source)
    {
        m_source = source;
        m_colors = colors;
    }

    public int Width
    {
        get { return m_source.Width; }
    }

    public int Height
    {
        get { return m_source.Height; }
    }

    /// <summary>
    /// Single row of four entries with nulls at the odd positions. GetLayouts returns this same
    /// array instance rather than a copy.
    /// </summary>
    private static readonly string[][] s_enumMapDisposal = {
            new[] {"none",
                                   null,
                                   "keep",
                                   null},
        };

    public static string[][] GetLayouts()
    {
        return s_enumMapDisposal;
    }


    /// <summary>
    /// Requires the source to also implement IIndexable; otherwise the cast throws
    /// InvalidCastException.
    /// </summary>
    public override PartitionNode GetTile(int left, int top)
    {
        return ((IIndexable)m_source).GetTile(left, top);
    }

    public SampleFormatDescriptor WriteStart(int left, int top, int width, PartitionNode pattern, SampleFormatDescriptor pixels)
    {
        return WriteEnd(left, top, width, pattern, pixels);
    }

    public SampleFormatDescriptor WriteEnd(int left, int top, int width, PartitionNode pattern, SampleFormatDescriptor pixels)
    {
        pixels = m_source.WriteEnd(left, top, width, pattern, pixels);
        // The block is returned untouched when there is no CompactRecord, when it has no shift for
        // this component and column, or when the source returned null.
        if ((m_colors == null) || (m_colors.GetShift(GetComponentIndex(), left) == null) || (pixels == null))
        {
            return pixels;
        }

        int[] values = (int[])pixels.GetValue();
        var _ = pixels.Channels;
        var __ = pixels.Precision;
        int lineWidth = pixels.Rank;
        int rowCount = pixels.Scale;
        int orMask;
        int andMask;
        // orMask covers the `level` bits directly below the sign bit, and andMask covers every bit
        // below those. Example with level 3: maskLen 7, shift 28, orMask 0x70000000, andMask
        // 0x0FFFFFFF.
        int maskLen = (1 << pattern.level) - 1;
        int shift = (32 - pattern.level) - 1;
        orMask = maskLen << shift;
        andMask = ~orMask & Int32.MaxValue;
        // UpperBound acts as the row stride. The walk starts at the last sample of the last row
        // and moves backwards. After a row, index has already dropped by lineWidth, so subtracting
        // delta lands on the end of the previous row. Example: stride 10, width 8, two rows,
        // LowerBound 0: start at 17, reach 9 after the row, minus 2 gives 7.
        int delta = pixels.UpperBound - lineWidth;
        int index = pixels.LowerBound + (pixels.UpperBound * (rowCount - 1)) + lineWidth - 1;
        int colorShift = m_colors.GetShift(GetComponentIndex(), left).Value;

        for (int row = rowCount; row > 0; row--)
        {
            int column = lineWidth;
            while (column > 0)
            {
                int p = values[index];
                // No mask bits set: keep the sign bit and shift the value left by colorShift.
                if ((p & orMask) == 0)
                {
                    values[index] = (int)((uint)p & 0x80000000u) | (p << colorShift);
                }
                else
                {
                    // Mask bits set and some lower bits set: keep the sign and mask bits, and
                    // replace the lower bits with only bit (30 - level), the highest bit below the
                    // mask.
                    if ((p & andMask) != 0)
                    {
                        values[index] = (p & ~andMask) | (1 << ((30 - pattern.level)));
                    }
                }
                --column;
                --index;
            }
            index -= delta;
        }

        return pixels;
    }

    public static BitPackedWrapper Create(IDocumentWriter source, ArgumentMap stream,
        ConfigSource sourceFormatInfo)
    {
        // The first entry of each s_enumMapDisposal row is passed as the key list for the 'R'
        // prefix check.
        stream.CheckKeysWithPrefix('R', ArgumentMap.FirstElements(s_enumMapDisposal));
        // A "none" key, or format info without Colors, yields a wrapper that passes samples
        // through unmodified.
        if (stream.GetValue("none") != null || sourceFormatInfo.Colors == null)
        {
            return new BitPackedWrapper(source, null);
        }
        else
        {
            return new BitPackedWrapper (source, sourceFormatInfo.Colors);
        }
    }
}
