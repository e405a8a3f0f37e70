/*
 * Turns a looked-up alignment declaration into a paragraph alignment, and tests whether that
 * declaration means start alignment. Left and right sides are swapped when the text runs right to
 * left.
 */
using ZenbeMex;

internal static class CssTextAlignConverter
{
    internal static void ApplyAlignment(CssDeclarationBlock declarations, bool isRightToLeft, ParagraphFormat format)
    {
        CssDeclaration textAlign = declarations[StringTable.Get(-612476175)];
        if (textAlign == null)
        {
            return;
        }
        // A missing declaration, inherit, or any value not matched below leaves the format's
        // alignment untouched.
        if (!textAlign.GetValue().IsSame(CssValue.Inherit))
        {
            // Left and start share one branch, so start in right-to-left text becomes Right, the
            // same as left does.
            if (textAlign.GetValue().IsSame(CssValue.Left) || textAlign.GetValue().IsSame(CssValue.Start))
            {
                format.Alignment = isRightToLeft ? ParagraphAlignment.Right : ParagraphAlignment.Left;
                return;
            }
            if (textAlign.GetValue().IsSame(CssValue.Right) || textAlign.GetValue().IsSame(CssValue.End))
            {
                format.Alignment = isRightToLeft ? ParagraphAlignment.Left : ParagraphAlignment.Right;
                return;
            }
            if (textAlign.GetValue().IsSame(CssValue.Center) || textAlign.GetValue().IsSame(CssValue.WebkitCenter))
            {
                format.Alignment = ParagraphAlignment.Center;
                return;
            }
            if (textAlign.GetValue().IsSame(CssValue.Justify))
            {
                format.Alignment = ParagraphAlignment.Justify;
            }
        }
    }

    /// <summary>
    /// A missing declaration or inherit counts as start aligned. Otherwise, left-to-right text
    /// returns true only for left or start, and right-to-left text only for right or end. For
    /// example, right in left-to-right text gives false.
    /// </summary>
    internal static bool IsStartAligned(CssDeclarationBlock declarations, bool isRightToLeft)
    {
        CssDeclaration textAlign = declarations[StringTable.Get(-612476175)];
        if (textAlign == null)
        {
            return true;
        }
        if (!textAlign.GetValue().IsSame(CssValue.Inherit))
        {
            if (isRightToLeft || !textAlign.GetValue().IsSame(CssValue.Left) && !textAlign.GetValue().IsSame(CssValue.Start))
            {
                return isRightToLeft && (textAlign.GetValue().IsSame(CssValue.Right) || textAlign.GetValue().IsSame(CssValue.End));
            }
        }
        return true;
    }
}
