/*
 * Turns each LayoutBox2 into a CellOwner model with one item per paragraph of every dgbl entry. An
 * item is built as a CellSpec through the collector when dgbk is set, and by default otherwise.
 * When all first items carry fonts of nearly equal height, the model is rebuilt from its sorted
 * paragraphs. The model then goes to the deferred collector, and only after that is each non-empty
 * paragraph sorted and its inlines laid out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Fonts;

internal sealed partial class RunLayoutBuilder : LayoutBuilderBase
{
    public RunLayoutBuilder(IMetricsReader listLabelCollector, ITextLayout2 inlinesScaler, LayoutSink footnoteDeferredModelCollector)
    {
        mListLabelCollector = listLabelCollector;
        mInlinesScaler = inlinesScaler;
        mFootnoteDeferredModelCollector = footnoteDeferredModelCollector;
    }


    public IReadOnlyCollection<CellOwner> BuildRuns(IEnumerable<LayoutBox2> footnoteInfos)
    {
        return footnoteInfos.Select(BuildModel).ToList();
    }


    private static readonly int mMinFontHeightDelta = 3;


    /// <summary>
    /// Returns false unless every item is a BoxItem with a FontInfo, then compares each paragraph's
    /// first aqwa to the average. Heights 10, 11 and 12 average 11, all within 3, so the result is
    /// true. Heights 10 and 16 average 13 and differ by exactly 3, so the strict test gives false.
    /// </summary>
    private static bool NeedsRebuild(CellOwner model)
    {
        if (!model.ejog().All(it => it.bjke().All(it2 => it2 is BoxItem run && run.aknv() is FontInfo)))
            return false;

        var runs = model.ejog().Select(it => it.bjke().FirstOrDefault()).Cast<BoxItem>().Where(it => it?.aknv() is FontInfo).ToList();
        if (runs.Count == 0)
            return false;

        float avgFontHeight = runs.Select(it => it.aknv().aqwa).Average();
        return runs.All(it => Math.Abs(avgFontHeight - it.aknv().aqwa) < mMinFontHeightDelta);
    }


    private static void SortItems(FieldSet2 paragraph)
    {
        paragraph.bjka(CompareItems);
    }


    private static CellOwner RebuildModel(CellOwner model)
    {
        var newModel = new CellOwner();

        // The three ejom values and ejoi are carried over before any item is re-added.
        newModel.ejom(model.ejoh());
        newModel.ejom(model.ejoj());
        newModel.ejom(model.ejok());
        newModel.ejog(model.ejoi());

        foreach (var modelParagraph in model.ejog())
        {
            // Sorting changes the source paragraph in place. Items are added only from the first
            // one for which SkipUntilBreak fails onward.
            SortItems(modelParagraph);
            foreach (var element in modelParagraph.bjke().SkipWhile(SkipUntilBreak).OfType<BoxItem>())
                newModel.ejom(element);
        }

        return newModel;
    }


    private CellOwner BuildModel(LayoutBox2 footnoteInfo)
    {
        var result = new CellOwner();

        foreach (var headerFooter in footnoteInfo.dgbl())
            foreach (var paragraph in headerFooter.bpks())
            {
                var run = CreateItem(paragraph, footnoteInfo.dgbk());
                result.ejom(run);
            }

        if (NeedsRebuild(result))
            result = RebuildModel(result);

        mFootnoteDeferredModelCollector.bqpn(result);

        foreach (var paragraph in result.ejog())
        {
            if (paragraph.bjke().Count == 0)
                continue;

            SortItems(paragraph);
            ScaleInlines(paragraph);
        }

        return result;
    }


    private BoxItem CreateItem(TransformedElement sourceRun, bool isSpecial)
    {
        if (isSpecial)
        {
            // A null colour, or one whose azhc() is true, falls back to ColorValue.azgn.
            var specialRun = new CellSpec(sourceRun.GetName(), sourceRun.GetCenter(), sourceRun.GetParent(),
                sourceRun.aknx() == null || sourceRun.aknx().azhc() ? ColorValue.azgn : sourceRun.aknx(),
                sourceRun.GetRotation(), StyleIdentifier.Normal, sourceRun.GetScale(), sourceRun.GetGroupIndex());

            specialRun.eyna(sourceRun.aknx());
            specialRun.eymz(sourceRun.GetClipBounds());
            specialRun.eymy(sourceRun.aknw());
            specialRun.eynb(sourceRun.IsHighlighted());
            specialRun.eyna(sourceRun.HasShadow());
            specialRun.eymy(sourceRun.GetPosition());
            specialRun.eymy(sourceRun.aknv());

            return mListLabelCollector.CreateFrom(specialRun);
        }

        return mListLabelCollector.CreateDefault(sourceRun);
    }


    private void ScaleInlines(FieldSet2 paragraph)
    {
        // Flush is called once per paragraph before any inline is laid out. An inline for which
        // Layout returns null leaves the paragraph unchanged.
        mInlinesScaler.Flush();

        foreach (var inline in paragraph.bjke())
        {
            var newInline = mInlinesScaler.Layout(inline, false, 0f);
            if (newInline != null)
                paragraph.bjka(newInline);
        }
    }


    private readonly IMetricsReader mListLabelCollector;
    private readonly LayoutSink mFootnoteDeferredModelCollector;
    private readonly ITextLayout2 mInlinesScaler;
}
