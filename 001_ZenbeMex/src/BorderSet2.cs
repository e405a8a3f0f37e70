/*
 * Holds one resolved border per side and copies them into formatting targets. ReadBorders asks the
 * resolver for top, right, bottom and left in turn, passing the reading direction through, and
 * CreateEmpty uses an empty border on every side. Each Apply method writes the four sides into its
 * target under fixed property keys, trading the right and left keys when the text runs right to
 * left.
 */
using System;
using ZenbeMex;

internal sealed class BorderSet2
{
    private readonly BorderInfo left;
    private readonly BorderInfo right;
    private readonly BorderInfo top;
    private readonly BorderInfo bottom;

    /// <summary>
    /// Arguments arrive clockwise from the top, the same order in which ReadBorders resolves and
    /// passes them.
    /// </summary>
    internal BorderSet2(BorderInfo top, BorderInfo right, BorderInfo bottom, BorderInfo left)
    {
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.left = left;
    }

    internal static BorderSet2 ReadBorders(PropertyBag2 properties, bool isLeftToRight, BorderResolver resolver)
    {
        BorderInfo top = resolver.ResolveBorder(properties, BorderType.Top, isLeftToRight);
        BorderInfo right = resolver.ResolveBorder(properties, BorderType.Right, isLeftToRight);
        BorderInfo bottom = resolver.ResolveBorder(properties, BorderType.Bottom, isLeftToRight);
        BorderInfo left = resolver.ResolveBorder(properties, BorderType.Left, isLeftToRight);
        return new BorderSet2(top, right, bottom, left);
    }

    internal static BorderSet2 CreateEmpty()
    {
        return new BorderSet2(BorderInfo.CreateEmpty(), BorderInfo.CreateEmpty(), BorderInfo.CreateEmpty(), BorderInfo.CreateEmpty());
    }

    internal void ApplyCellBorders(RowFormat target, bool isLeftToRight)
    {
        top.ApplyTo((BorderStyleTarget)target, 4050);
        // In right-to-left layout the right border goes under key 4080 and the left under 4060,
        // the reverse of left-to-right; ApplyParagraphBorders trades 3120 and 3140 in the same
        // way.
        right.ApplyTo((BorderStyleTarget)target, isLeftToRight ? 4060 : 4080);
        bottom.ApplyTo((BorderStyleTarget)target, 4070);
        left.ApplyTo((BorderStyleTarget)target, isLeftToRight ? 4080 : 4060);
    }

    internal void ApplyParagraphBorders(CellFormatting target, bool isLeftToRight)
    {
        top.ApplyTo((BorderStyleTarget)target, 3110);
        right.ApplyTo((BorderStyleTarget)target, isLeftToRight ? 3120 : 3140);
        bottom.ApplyTo((BorderStyleTarget)target, 3130);
        left.ApplyTo((BorderStyleTarget)target, isLeftToRight ? 3140 : 3120);
    }

    internal BorderInfo this[BorderType borderType]
    {
        get
        {
            switch (borderType)
            {
                case BorderType.Top:
                    return top;
                case BorderType.Right:
                    return right;
                case BorderType.Bottom:
                    return bottom;
                case BorderType.Left:
                    return left;
                default:
                    // Only the four sides are valid; any other BorderType value throws.
                    throw new InvalidOperationException(StringTable.Get(1247165941));
            }
        }
    }

    internal BorderInfo LeftBorder()
    {
        return left;
    }

    internal BorderInfo RightBorder()
    {
        return right;
    }

    internal BorderInfo TopBorder()
    {
        return top;
    }

    internal BorderInfo BottomBorder()
    {
        return bottom;
    }
}
