/*
 * Sorts an entry into one of three content kinds. It is Scanned when a value computed from its
 * resource rectangles reaches 0.8 and it has resources but no transformed elements. It is
 * ScannedWithText when that value reaches 0.8 and at least 80% of its transformed elements pass a
 * per-element test. Every other case is Regular.
 */
using System;
using System.Drawing;
using System.Linq;

internal sealed partial class ContentClassifier
{
    public ContentKind Classify(EntryInput input)
    {
        if (ContentClassifier.IsMostlyCovered(input))
        {
            if (ContentClassifier.HasOnlyResources(input))
            {
                return ContentKind.Scanned;
            }
            if (ContentClassifier.HasMostlyUncoveredElements(input))
            {
                return ContentKind.ScannedWithText;
            }
        }
        return ContentKind.Regular;
    }

    private static bool IsMostlyCovered(EntryInput input)
    {
        // Resources are mapped to RectangleF by a selector created on first use and kept in
        // SelectorCache, then AreaMath.czne combines those rectangles with input.bebu(), and a
        // result of 0.8 or more counts.
        return AreaMath.czne(AreaMath.cznc<Resource>(input.becb(), ContentClassifier.SelectorCache.Selector ?? (ContentClassifier.SelectorCache.Selector = new Func<Resource, RectangleF>(ContentClassifier.SelectorCache.Instance.eyyx))), input.bebu()) >= 0.8f;
    }

    private static bool HasOnlyResources(EntryInput input)
    {
        // Needs at least one resource and zero transformed elements, so an entry with neither
        // falls through to the next check.
        return input.becb().Any<Resource>() && !input.bebz().Any<TransformedElement>();
    }

    private static bool HasMostlyUncoveredElements(EntryInput input)
    {
        ContentClassifier.CoverageContext context = new ContentClassifier.CoverageContext();
        context.Page = input;
        // CoverageContext carries the entry so the eyzb predicate can read it while counting.
        int num = context.Page.bebz().Count(new Func<TransformedElement, bool>(context.eyzb));
        int count = context.Page.bebz().Count;
        // For example, 10 elements need 8 passing; with zero elements this is 0 >= 0, which
        // returns true.
        return num >= count * 0.8f;
    }

    [Serializable]
    private sealed partial class SelectorCache
    {
        public static Func<Resource, RectangleF> Selector;

        public static readonly ContentClassifier.SelectorCache Instance = new ContentClassifier.SelectorCache();
    }

    private sealed partial class CoverageContext
    {
        public EntryInput Page;
    }
}
