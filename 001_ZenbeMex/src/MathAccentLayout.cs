/*
 * Lays out an accent with two fixed child items, one holding the combining mark glyph and one
 * holding the base content. Measure handles the base first, because both the offset adjustment and
 * the glyph width read the measured base. The frame height is then the accent's height plus bads()
 * plus the base's fkey.
 */
using System;

using ZenbeMex.Math;

/// <summary>
/// Lays out a math accent: the accent mark placed above its base.
/// </summary>
internal sealed class MathAccentLayout : LayoutFrame
{
    private readonly CombiningMarkGlyph accentGlyph;
    private readonly LayoutItem2 accentItem;
    private readonly LayoutItem2 baseItem;

    internal MathAccentLayout(MathContext context, OfficeMath math) : base(context, math)
    {
        accentItem = new LayoutItem2(context, math);
        base.AddChild(accentItem);
        baseItem = new LayoutItem2(context, math);
        base.AddChild(baseItem);
        AccentObject accent = (AccentObject)math.fgyi();
        accentGlyph = new CombiningMarkGlyph(context, accent.dthw(), math.fgyj());
        accentItem.AddChild(accentGlyph);
    }

    /// <summary>
    /// Sends every child added after construction into baseItem, rather than making it a sibling of
    /// the two fixed items.
    /// </summary>
    internal override void AddChild(LayoutItem2 item)
    {
        baseItem.AddChild(item);
    }

    internal override void Measure()
    {
        baseItem.dgxs();
        AdjustAccentOffset();
        // For example, a base 10 wide gives an accent width of 8.5 when dgyo().GetText() has at
        // most one character, and 10 otherwise.
        float width = dgyo().GetText().Length <= 1 ? baseItem.dgzr().Width * 0.85f : baseItem.dgzr().Width;
        accentGlyph.SetStrokeWidth(width);
        accentItem.dgxs();
        fkey = accentItem.dgzr().Height + bads() + baseItem.fkey;
        base.Measure();
    }

    private void AdjustAccentOffset()
    {
        float maxHeight = GetMaxChildHeight();
        LayoutItem2 item = baseItem;
        for (; item.dgyj().Count > 0 && item.dgzj() != MathObjectType.Argument; item = item.dgyj()[0])
            continue;

        FontBase font = item.dgyj().Count <= 0 ? item.dgyp() : item.dgyj()[0].dgyp();
        // With cfwb() at 10, a tallest child of 9 calls badn(2), and one of 7 calls nothing,
        // because heights from 6.5 to 8 match no branch.
        if (maxHeight > font.cfwb() * 0.8f)
        {
            badn(font.cfwb() * 0.2f);
        }
        else if (MathUtil.efpi(maxHeight, font.cfwb() * 0.55) && maxHeight < font.cfwb() * 0.65)
        {
            badn(-font.cfwb() * 0.1f);
        }
        else if (maxHeight < font.cfwb() * 0.55)
        {
            badn(-font.cfwb() * 0.2f);
        }
    }

    private float GetMaxChildHeight()
    {
        float maxHeight = 0.0f;
        // Reads the children of baseItem's first child, so baseItem must already hold a child when
        // Measure runs.
        foreach (LayoutItem2 child in baseItem.dgyj()[0].dgyj())
            maxHeight = System.Math.Max(maxHeight, GetItemHeight(child));

        return maxHeight;
    }

    private static float GetItemHeight(LayoutItem2 item)
    {
        return item is MathRun run ? run.bsdl() : item.dgzr().Height;
    }
}
