/*
 * Groups several small internal types: an exception for shape conversion, a record that reads and
 * keeps one colour, a key that identifies a glyph map by two ushort tables and a label, and a
 * quad-tree node that recursively halves per-entry span bounds into four children. The types do
 * not call one another. SpanCache builds its whole subtree inside its constructor, while
 * ColorHolder holds a read colour only after LoadColor has run.
 */
using System;

internal sealed class ShapeConversionException : Exception
{
    public ShapeConversionException()
    {
    }

    public ShapeConversionException(string message)
        : base(message)
    {
    }

    public ShapeConversionException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

internal sealed class ColorHolder : RecordBase3
{
    /// <summary>
    /// Keeps its default value until LoadColor has run.
    /// </summary>
    private ColorValue2 color;

    public ColorHolder()
    {
    }

    protected override void LoadColor()
    {
        SetColor(GetReader().ReadColor());
    }

    public ColorValue2 Color()
    {
        return color;
    }

    private void SetColor(ColorValue2 value)
    {
        color = value;
    }
}

internal sealed partial class GlyphMapKey : KeyBase, IEquatable<GlyphMapKey>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ushort[] indexTable;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ushort[] widthTable;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string label;

    /// <summary>
    /// Uses the default ChunkTag as the revision.
    /// </summary>
    public GlyphMapKey(ushort[] indexTable, ushort[] widthTable, string label)
        : this(indexTable, widthTable, label, default(ChunkTag))
    {
    }

    public GlyphMapKey(ushort[] indexTable, ushort[] widthTable, string label, ChunkTag revision)
        : base(KeyKind.GlyphMap, revision)
    {
        // Each argument must be non-null or an ArgumentNullException is thrown; the arrays are
        // stored as given, not copied, so later changes by the caller alter the key and its hash.
        this.indexTable = indexTable ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863599));
        this.widthTable = widthTable ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863602));
        this.label = label ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863557));
    }

    public ushort[] IndexTable()
    {
        return indexTable;
    }

    public ushort[] WidthTable()
    {
        return widthTable;
    }

    public string Label()
    {
        return label;
    }

    /// <summary>
    /// Both Equals overrides return false for null or any other key type, then defer to the
    /// strongly typed Equals.
    /// </summary>
    public override bool Equals(KeyBase obj)
    {
        GlyphMapKey other = obj as GlyphMapKey;
        return other != null && Equals(other);
    }

    public override bool Equals(object obj)
    {
        GlyphMapKey other = obj as GlyphMapKey;
        return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
        // The hash combines the base key with both tables and the label.
        return HashCombiner3.Combine(GetKey(), IndexTable(), WidthTable(), Label());
    }
}

internal sealed class SpanCache : QuadTreeNode
{
    /// <summary>
    /// The four bound arrays are parallel, so index i across them describes one span; each must
    /// hold at least count entries.
    /// </summary>
    public int[] LeftBounds;

    public int[] TopBounds;

    public int[] RightBounds;

    public int[] BottomBounds;

    public SpanCache(BlockInfo block, int[] left, int[] top, int[] right, int[] bottom, int count)
        : base(block.MinX, block.MinY, block.MaxX, block.MaxY)
    {
        LeftBounds = left;
        TopBounds = top;
        RightBounds = right;
        BottomBounds = bottom;

        // Recursion stops at a block that is not divisible, which leaves a leaf holding only the
        // given arrays.
        if (block.IsDivisible)
        {
            IsSplit = true;

            int i, horizontal, vertical;
            ILayoutMetrics verticalMetrics;

            // The parity of each level decides which half receives the +1 before halving.
            var horizontalParity = block.HorizontalLevel % 2;
            var verticalParity = block.VerticalLevel % 2;

            var horizontalMetrics = block.GetHorizontalMetrics();
            verticalMetrics = block.GetVerticalMetrics();

            var horizontalMargin = horizontalMetrics.GetMargin();
            var horizontalIndent = horizontalMetrics.GetIndent();
            var horizontalOffset = horizontalMetrics.GetOffset();
            var horizontalSpacing = horizontalMetrics.GetSpacing();

            var verticalMargin = verticalMetrics.GetMargin();
            var verticalIndent = verticalMetrics.GetIndent();
            var verticalOffset = verticalMetrics.GetOffset();
            var verticalSpacing = verticalMetrics.GetSpacing();

            int[] leftA = new int[count];
            int[] topA = new int[count];
            int[] rightA = new int[count];
            int[] bottomA = new int[count];
            int[] leftB = new int[count];
            int[] topB = new int[count];
            int[] rightB = new int[count];
            int[] bottomB = new int[count];
            // Each index is computed independently, so the reverse loop order does not affect the
            // results.
            for (i = count - 1; i >= 0; --i)
            {
                horizontal = left[i];

                // C# integer division truncates toward zero: with margin and indent both 0, even
                // parity and left 7 give leftA 4 and leftB 3, while odd parity gives 3 and 4.
                if (horizontalParity == 0)
                {
                    leftA[i] = (horizontal + 1 - horizontalMargin) / 2;
                    leftB[i] = (horizontal - horizontalIndent) / 2;
                }
                else
                {
                    leftA[i] = (horizontal - horizontalMargin) / 2;
                    leftB[i] = (horizontal + 1 - horizontalIndent) / 2;
                }

                vertical = top[i];

                if (verticalParity == 0)
                {
                    topA[i] = (vertical + 1 - verticalMargin) / 2;
                    topB[i] = (vertical - verticalIndent) / 2;
                }
                else
                {
                    topA[i] = (vertical - verticalMargin) / 2;
                    topB[i] = (vertical + 1 - verticalIndent) / 2;
                }

                // Right and bottom edges use offset and spacing and move a -1 instead of a +1.
                horizontal = right[i];
                if (horizontalParity == 0)
                {
                    rightA[i] = (horizontal + horizontalOffset) / 2;
                    rightB[i] = (horizontal - 1 + horizontalSpacing) / 2;
                }
                else
                {
                    rightA[i] = (horizontal - 1 + horizontalOffset) / 2;
                    rightB[i] = (horizontal + horizontalSpacing) / 2;
                }

                vertical = bottom[i];

                if (verticalParity == 0)
                {
                    bottomA[i] = (vertical + verticalOffset) / 2;
                    bottomB[i] = (vertical - 1 + verticalSpacing) / 2;
                }
                else
                {
                    bottomA[i] = (vertical - 1 + verticalOffset) / 2;
                    bottomB[i] = (vertical + verticalSpacing) / 2;
                }
            }

            // Every new array is shared by two children: the A horizontal arrays by both north
            // children, the A vertical arrays by both west children, and the B arrays by the south
            // and east children respectively.
            SouthEast = new SpanCache(block.GetSouthEast(), leftB, topB, rightB, bottomB, count);
            NorthEast = new SpanCache(block.GetNorthEast(), leftA, topB, rightA, bottomB, count);
            SouthWest = new SpanCache(block.GetSouthWest(), leftB, topA, rightB, bottomA, count);
            NorthWest = new SpanCache(block.GetNorthWest(), leftA, topA, rightA, bottomA, count);
        }
    }
}
