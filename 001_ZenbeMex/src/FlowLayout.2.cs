/*
 * Splits one field run into one run per combining character sequence, so that each symbol can be
 * placed on its own. BuildLayout walks the sequences of the display text and measures each one.
 * For each it creates a new run entity at the current x, sharing the source run's document,
 * settings, parent and container. It then advances x by the width plus a letter spacing derived
 * from the baseline and the font scaling. When the run allows breaks, the sequences are laid out
 * in reverse order.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Internal. Do not use.
/// </summary>
internal sealed class FlowLayout
{
    private readonly FieldRun fieldRun;

    internal FlowLayout(FieldRun runLayoutInfo)
    {
        this.fieldRun = runLayoutInfo;
    }

    internal List<FieldRun> BuildLayout()
    {
        List<FieldRun> subRunLayoutInfos = new List<FieldRun>();

        // Example: a baseline of 3 with a font scaling of 150 gives 3 * 100 / 150 = 2.
        float letterSpacing = (float)(this.fieldRun.GetBaseline() * 100 / this.fieldRun.GetFont().Scaling);
        float x = this.fieldRun.GetPosition().X;

        using (CombiningSequenceEnumerator sequences = new CombiningSequenceEnumerator(this.fieldRun.GetDisplayText()))
        {
            IEnumerable<string> subSymbols = sequences;
            if (this.fieldRun.AllowsBreak)
            {
                // The enumerator is read to the end into a list first, because every sequence must
                // be known before the order can be reversed; the using block still disposes the
                // enumerator afterwards.
                List<string> reversed = new List<string>();
                foreach (string subSymbol in subSymbols)
                    reversed.Add(subSymbol);
                reversed.Reverse();
                subSymbols = reversed;
            }

            LayoutEntity layoutInfoCache = this.fieldRun.GetRunNode();
            // Called once, before any symbol is measured or copied from this entity.
            layoutInfoCache.Prepare();

            foreach (string subSymbol in subSymbols)
            {
                float subSymbolWidth = MeasureSymbol(subSymbol, layoutInfoCache);
                FieldRun subRunLayoutInfo = CreateSymbolRun(subSymbol, layoutInfoCache, x, this.fieldRun.GetPosition().Y);
                subRunLayoutInfos.Add(subRunLayoutInfo);
                // A non-positive advance leaves x unchanged. With width 4 and spacing -6, the next
                // symbol starts at the same x instead of moving left.
                if (subSymbolWidth + letterSpacing > 0)
                    x += subSymbolWidth + letterSpacing;
            }
        }

        return subRunLayoutInfos;
    }

    private static float MeasureSymbol(string subSymbol, LayoutEntity layoutInfoCache)
    {
        // A BookmarkCheck entity supplies its own stored width, and that width is used for every
        // symbol whatever its text. Any other entity has the symbol measured by the document's
        // text measurer.
        BookmarkCheck layoutCache = layoutInfoCache as BookmarkCheck;
        if (layoutCache == null)
            return layoutInfoCache.Document().GetTextMeasurer().MeasureText(subSymbol);
        else
            return UnitConverter.FromLayoutUnits(layoutCache.GetWidth());
    }

    private static FieldRun CreateSymbolRun(string subSymbol, LayoutEntity layoutInfoCache, float x, float y)
    {
        LayoutEntity run = LayoutElementFactory.CreateElementForType(9217, subSymbol, layoutInfoCache.GetPhase(), null);
        run.SetDocument(layoutInfoCache.Document());
        run.SetLayoutSettings(layoutInfoCache.GetLayoutSettings());
        run.SetCustomFormat(layoutInfoCache.HasCustomFormat());
        run.SetParent(layoutInfoCache.GetParent());
        // The position is stored twice: in layout units on the entity and, below, as the
        // unconverted point on the FieldHandler.
        run.SetLeft(UnitConverter.ToLayoutUnits(x));
        run.SetTop(UnitConverter.ToLayoutUnits(y));
        run.SetContainer(layoutInfoCache.GetContainer());

        FieldHandler layoutInfo = new FieldHandler(run);
        layoutInfo.SetPosition(new PointF(x, y));
        return layoutInfo;
    }
}
