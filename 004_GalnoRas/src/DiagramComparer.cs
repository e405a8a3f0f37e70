/*
 * Compares two diagram shapes and returns the nodes that describe their difference, each marked
 * with a change type. Compare wraps the work, logs any failure and rethrows it as fdr. A renamed
 * shape is reported as a deletion plus an insertion when more than 80% of the surrounding text in
 * prev was deleted or inserted. Otherwise the new shape gets its hyperlinks recompared and is
 * returned alone, marked StyleChanged on a rename or on hyperlink churn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal static class DiagramComparer
{
    internal static List<IComparisonNode2> Compare(IComparisonNode2 a, IComparisonNode2 b, IComparisonNode2[] prev, CompareOptions options)
    {
        var items = new List<IComparisonNode2>();
        try
        {
            items = ProceedDiagram(a, b, prev, options);              
        }
        catch (Exception ex)
        {
            var message = "Fatal error in Diagram comparer " + ex.Message;
            LoggerHub.LogError(message, ex);
            // The caught exception is logged, and the newly constructed fdr is thrown in its
            // place.
            throw new fdr();
        }
        return items;
    }

    private static List<IComparisonNode2> ProceedDiagram(IComparisonNode2 a, IComparisonNode2 b, IComparisonNode2[] prev, CompareOptions options)
    {
        List<IComparisonNode2> returnList = new List<IComparisonNode2>();
        IDrawingShape aa = a as IDrawingShape;
        // If either node is not an IDrawingShape, the result is an empty list rather than an
        // error.
        if (aa == null)
        {
            return returnList;
        }
        IDrawingShape bb = b as IDrawingShape;
        if (bb == null)
        {
            return returnList;
        }

        // Both conditions are evaluated before BoolArrays.AllTrue is called, so IsTextChanged runs
        // even when the names match.
        if (BoolArrays.AllTrue(new bool[] { aa.Name != bb.Name, !IsTextChanged(prev) }))
        {
            aa.Type = ChangeType.Deleted;
            returnList.Add((IComparisonNode2)aa);

            bb.Type = ChangeType.Inserted;
            returnList.Add((IComparisonNode2)bb);
            return returnList;
        }

        // bb's hyperlink list is replaced by the comparison result, and each resulting element is
        // parented to bb.
        bb.Hyperlinks = HyperlinkComparer.Compare(aa.Hyperlinks.ToArray(), bb.Hyperlinks.ToArray(), options);
        SetHyperlinkParent(bb.Hyperlinks, (IComparisonNode2)bb);
        if (BoolArrays.AnyTrue(new bool[]
            {
                aa.Name != bb.Name && IsTextChanged(prev),
                bb.Hyperlinks.Exists(value => value.Type == ChangeType.Deleted) &&
                bb.Hyperlinks.Exists(inst => inst.Type == ChangeType.Inserted)
            }))
        {
            bb.Type = ChangeType.StyleChanged;
        }

        returnList.Add((IComparisonNode2)bb);

        return returnList;
    }

    private static void SetHyperlinkParent(IEnumerable<ComparisonElement> items, IComparisonNode2 parent)
    {
        foreach (ComparisonElement item in items)
        {
            item.VirtualParent = parent;
        }
    }

    /// <summary>
    /// Every node in texts must be an ITextNode or the cast throws. For example, a total of 100
    /// characters with 85 deleted or inserted returns false because 85 exceeds 80, while 80 returns
    /// true; an empty sequence also returns true, since 0 is not greater than 0.
    /// </summary>
    private static bool IsTextChanged(IEnumerable<IComparisonNode2> texts)
    {
        int maxTextLength = 0;
        int changedText = 0;
        foreach (ITextNode txt in texts)
        {
            maxTextLength += txt.Text.Length;

            if (txt.Type == ChangeType.Deleted || txt.Type == ChangeType.Inserted)
            {
                changedText += txt.Text.Length;
            }
        }

        if (changedText > maxTextLength * 0.8)//80%
        {
            return false;
        }
        return true;
    }
}
