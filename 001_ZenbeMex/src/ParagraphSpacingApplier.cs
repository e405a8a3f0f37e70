/*
 * Sets paragraph spacing and indents on a ParagraphFormat from either a parsed paragraph node or
 * an argument set. For a node, two context names trigger fixed spacing presets. The node's indent
 * and spacing values are then resolved through an IndentSet and applied, and SpacingHelper.zez
 * runs last. For an argument set, zez runs first and each value is applied directly. Any value for
 * which MathUtil.adyr returns true is skipped, and space values above 1584 switch the matching
 * auto flag on instead of being stored.
 */
using System;
using ZenbeMex;

internal sealed class ParagraphSpacingApplier : ParagraphApplierBase
{
    internal ParagraphSpacingApplier(vom owner) : base(owner)
    {
    }

    protected override void ApplyStyle(ParagraphFormat format, ParagraphNode2 node)
    {
        DocumentContext5 context = node.dfdu();
        // The map separator preset sets both spaces to 5.0 with their auto flags on, plus multiple
        // line spacing of 12.0.
        if (context.agtx() == "map_separator")
        {
            format.SpaceBefore = 5.0;
            format.SpaceBeforeAuto = true;
            format.SpaceAfter = 5.0;
            format.SpaceAfterAuto = true;
            format.LineSpacingRule = LineSpacingRule.Multiple;
            format.LineSpacing = 12.0;
        }
        if (context.agtx() == "math_container")
        {
            string[] names = context.agtu();
            // The math preset applies only when the first name matches case-insensitively; an
            // empty name array skips it.
            if (names.Length != 0 && string.Equals(names[0], "_math_container_begin_para_correct_format", StringComparison.OrdinalIgnoreCase))
            {
                format.SpaceBefore = 5.0;
                format.SpaceBeforeAuto = true;
                format.SpaceAfter = 5.0;
                format.SpaceAfterAuto = true;
            }
        }
        // This runs after the presets, so any space value the node supplies overrides them and
        // clears the auto flag through SetSpaceBefore or SetSpaceAfter.
        ApplyIndents(format, node);
        SpacingHelper.zez(node.dfdo(), format, true);
    }

    protected override void ApplyStyle(ParagraphFormat format, ArgumentSet arguments)
    {
        // Here zez runs before the individual values are applied, whereas the node overload calls
        // it last.
        SpacingHelper.zez(arguments, format, true);
        ApplySpaceBefore(format, arguments);
        ApplyRightIndent(format, arguments);
        ApplySpaceAfter(format, arguments);
        ApplyLeftIndent(format, arguments);
        ApplyNoSpaceBetween(format, arguments);
    }

    private static void ApplyIndents(ParagraphFormat format, ParagraphNode2 node)
    {
        IndentSet resolved, indents;
        // These are the same four keys the argument-set helpers read: "tab" for left indent,
        // "\\rquote" for right indent, "cr" for space before and "line" for space after.
        double left = node.dfdo().byxt("tab");
        double right = node.dfdo().byxt("\\rquote");
        double before = node.dfdo().byxt("cr");
        double after = node.dfdo().byxt("line");
        indents = new IndentSet();
        if (!MathUtil.adyr(left))
            indents.dypr(left);
        if (!MathUtil.adyr(right))
            indents.dypn(right);
        if (!MathUtil.adyr(before))
            indents.dypm(before);
        if (!MathUtil.adyr(after))
            indents.dypp(after);
        // The resolved set depends on Normal layout and on the paragraph's Bidi setting.
        resolved = indents.erpp(PageLayout.Normal, format.Bidi);
        if (resolved.dypu())
        {
            // For list items the resolved left indent is added to the existing indent; for other
            // paragraphs it replaces that indent.
            if (format.IsListItem)
                format.LeftIndent += resolved.dypt();
            else
                format.LeftIndent = resolved.dypt();
        }
        if (resolved.dypq())
            format.RightIndent = resolved.dypp();
        // Negative spacing is clamped to zero on this path only: a resolved -3 becomes 0, stored
        // with the auto flag off. The argument-set path passes values through unclamped.
        if (resolved.dypo())
            SetSpaceBefore(format, Math.Max(resolved.dypn(), 0.0));
        if (resolved.dyps())
            SetSpaceAfter(format, Math.Max(resolved.dypr(), 0.0));
    }

    private static void ApplySpaceBefore(ParagraphFormat format, ArgumentSet arguments)
    {
        double value = arguments.byxt("cr");
        if (!MathUtil.adyr(value))
            SetSpaceBefore(format, value);
    }

    private static void ApplyRightIndent(ParagraphFormat format, ArgumentSet arguments)
    {
        double value = arguments.byxt("\\rquote");
        if (!MathUtil.adyr(value))
            format.RightIndent = value;
    }

    private static void ApplySpaceAfter(ParagraphFormat format, ArgumentSet arguments)
    {
        double value = arguments.byxt("line");
        if (!MathUtil.adyr(value))
            SetSpaceAfter(format, value);
    }

    private static void ApplyLeftIndent(ParagraphFormat format, ArgumentSet arguments)
    {
        double value = arguments.byxt("tab");
        if (!MathUtil.adyr(value))
            format.LeftIndent = value;
    }

    private static void SetSpaceBefore(ParagraphFormat format, double value)
    {
        // 1584 itself is stored. A value of 1600 only sets SpaceBeforeAuto and leaves SpaceBefore
        // unchanged.
        if (value <= 1584.0)
        {
            format.SpaceBefore = value;
            format.SpaceBeforeAuto = false;
        }
        else
            format.SpaceBeforeAuto = true;
    }

    private static void SetSpaceAfter(ParagraphFormat format, double value)
    {
        if (value <= 1584.0)
        {
            format.SpaceAfter = value;
            format.SpaceAfterAuto = false;
        }
        else
            format.SpaceAfterAuto = true;
    }

    private static void ApplyNoSpaceBetween(ParagraphFormat format, ArgumentSet arguments)
    {
        // This only ever sets the flag to true and never clears it.
        if (arguments.byxt("page", "omit"))
            format.NoSpaceBetweenParagraphsOfSameStyle = true;
    }
}
