/*
 * Holds several small helpers for a document and rendering pipeline: an Adler-32 checksum routine,
 * plain state holders, and a render operation that builds a drawing surface from a drawable's
 * nodes and forwards the resulting path items to a page writer by type. It also defines a
 * hyphenation property with three named values and Manual as the default, a no-op options object,
 * and a name/count pair that rejects an empty name. Apart from the value map built once in a
 * static constructor, the types share no state.
 */
using System;

internal static class Adler32
{
    /// <summary>
    /// Continues an Adler-32 checksum from a previous value over buffer[offset..offset+count); the
    /// caller must keep that range inside the buffer. A null buffer returns 1, the starting Adler
    /// value. A count of zero or less returns the input unchanged, because the two masked halves
    /// are rebuilt as they were.
    /// </summary>
    public static uint Update(uint adler, System.Collections.Generic.IList<byte> buffer, int offset, int count)
    {
        if (buffer == null)
        {
            return 1;
        }
        unchecked
        {
            // The low 16 bits carry the running byte sum and the high 16 bits carry the sum of
            // those sums. Example: starting from 1 with the single byte 97 gives s1 = 98 and s2 =
            // 98, so the result is 0x00620062.
            uint s1 = adler & (uint)65535;
            uint s2 = (adler >> 16) & (uint)65535;
            while (count > 0)
            {
                // At most 5552 bytes are summed before reducing, the largest run for which s2
                // cannot overflow 32 bits before the modulo.
                int blockLength = count < 5552 ? count : 5552;
                count -= blockLength;
                // Unrolled to 16 bytes per pass; the leftover 0 to 15 bytes of the block are
                // handled by the loop below.
                while (blockLength >= 16)
                {
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    s1 += buffer[offset++];
                    s2 += s1;
                    blockLength -= 16;
                }
                if (blockLength != 0)
                {
                    do
                    {
                        s1 += buffer[offset++];
                        s2 += s1;
                    }
                    while (--blockLength != 0);
                }
                // 65521 is the largest prime below 65536; reducing after each block keeps both
                // sums in 16 bits.
                s1 %= 65521;
                s2 %= 65521;
            }
            return s2 << 16 | s1;
        }
    }
}

internal sealed class Placeholder9
{
}

internal sealed class CompressionState2
{
    public DecodeState4 Decoder;
    public ByteSink2 Output;
    public byte PendingByte;
    public int BitCount;
    public bool HasPendingByte;
    public int Position;
    public int Start;
    public int Length;
}

internal sealed class ElementDispatcher : RenderOperationBase
{
    public ElementDispatcher(IPageWriter writer)
        : base(writer)
    {
    }

    /// <summary>
    /// Builds the surface directly from the drawable's node list.
    /// </summary>
    internal override void ExecutePrimary(AffineMatrix3 matrix, Drawable drawable, IRenderTarget target)
    {
        IDrawingSurface surface = ServiceLocator.Instance().GetReader().CreateSurface(drawable.GetNodes());
        DrawAndDispatch(surface, matrix, target);
    }

    internal override void ExecuteSecondary(AffineMatrix3 matrix, Drawable drawable, IRenderTarget target)
    {
        // Passes the result of Clone() cast to CloneableItemList rather than the node list itself.
        IDrawingSurface surface = ServiceLocator.Instance().GetReader().CreateSurface(drawable.GetNodes().Clone() as CloneableItemList);
        DrawAndDispatch(surface, matrix, target);
    }

    /// <summary>
    /// Draws the path with the matrix, then moves to the matrix's translation offsets. Only targets
    /// that are also IPageWriter receive the items from the surface's bounds. Each item is tested
    /// in this order, and items of any other type are skipped.
    /// </summary>
    private void DrawAndDispatch(IDrawingSurface surface, AffineMatrix3 matrix, IRenderTarget target)
    {
        surface.DrawPath(matrix);
        surface.MoveTo(matrix.GetOffsetX(), matrix.GetOffsetY());
        IPageWriter writer = target as IPageWriter;
        if (writer != null)
        {
            foreach (ICloneablePath item in surface.GetBounds().GetItems())
            {
                Point2D point;
                if ((point = item as Point2D) != null)
                {
                    writer.WritePage(point);
                }
                else
                {
                    MutablePoint mutablePoint;
                    if ((mutablePoint = item as MutablePoint) != null)
                    {
                        writer.WriteHeader(mutablePoint);
                    }
                    else
                    {
                        TriangleBounds bounds;
                        if ((bounds = item as TriangleBounds) != null)
                        {
                            writer.WriteFooter(bounds);
                        }
                        else if (item is ClosePathSegment)
                        {
                            // A closing path segment takes no data and triggers a flush.
                            writer.Flush();
                        }
                    }
                }
            }
        }
    }
}

internal sealed class HyphenationRule : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    /// <summary>
    /// Maps three lookup strings to the None, Manual and Auto values. The map is built once and
    /// shared by every instance through GetValueMap.
    /// </summary>
    static HyphenationRule()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
        valueMap.Set(StringTable.GetString(1522940161), CssValues.CssValueSet.Manual);
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel()
    {
        return StringTable.GetString(1522946291);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetSeparator()
    {
        return CssProperty2.Hyphens;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        // The property is enabled unconditionally.
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Manual;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}

internal sealed class RenderState8
{
    public int Width;
    public int Height;
    public CompoundType Style;
    public ColorPalette3 Palette;
    public int OffsetX;
    public int OffsetY;
}

/// <summary>
/// Reports neither flag, and both setters discard their argument.
/// </summary>
internal sealed class EmptyDocumentOptions : IDitherer
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSuppressed()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsHidden()
    {
        return false;
    }

    public void SetTitle(string title)
    {
    }

    public void SetSubject(string subject)
    {
    }
}

internal sealed class NamedCount : CommandContext
{
    private readonly string name;
    private readonly int count;

    public NamedCount(string name, int count)
    {
        // A null or empty name throws ArgumentException; count is accepted for any value,
        // including zero and negatives.
        if (string.IsNullOrEmpty(name))
        {
            throw new System.ArgumentException(StringTable.GetString(1522698166));
        }
        this.name = name;
        this.count = count;
    }

    public override string ToString()
    {
        // Inserts the name and the count into a format string from the string table.
        return string.Format(StringTable.GetString(1522696270), name, count);
    }
}
