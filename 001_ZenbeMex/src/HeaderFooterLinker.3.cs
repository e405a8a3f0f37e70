/*
 * Links header and footer content across sections in two passes: it first moves floating images
 * between paired lists, then regroups the paragraphs of each header or footer layout context. Each
 * pass enumerates the sources sequence once, so the sequence must yield the same items when read
 * again. Lambdas are cached in static DelegateCache fields that are bound to one shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class HeaderFooterLinker
{
    internal static void LinkSections(IEnumerable<ContentSource2> sources)
    {
        // The merge runs before the rebuild, so any images moved between lists are already in
        // place when the paragraphs are regrouped.
        MergeFloatingImages(sources);
        RebuildParagraphGroups(sources);
    }

    private static void MergeFloatingImages(IEnumerable<ContentSource2> sources)
    {
        ParagraphPairBuffer buffer = new ParagraphPairBuffer();
        SectionPair<ContentSource2, HeaderFooterContent>[] pairs = sources.Select(DelegateCache.SectionPairSelector ?? (DelegateCache.SectionPairSelector = new Func<ContentSource2, SectionPair<ContentSource2, HeaderFooterContent>>(DelegateCache.Instance.biea))).ToArray();
        // A single pair that matches the skip predicate cancels the merge for every section, not
        // just for that pair.
        if (pairs.Any(DelegateCache.SkipPairPredicate ?? (DelegateCache.SkipPairPredicate = new Func<SectionPair<ContentSource2, HeaderFooterContent>, bool>(DelegateCache.Instance.biea))))
            return;

        buffer.Pairs = pairs.Select(DelegateCache.ImageListSelector ?? (DelegateCache.ImageListSelector = new Func<SectionPair<ContentSource2, HeaderFooterContent>, Pair2<List<FloatingImage>, List<FloatingImage>>>(DelegateCache.Instance.bieb))).ToArray();
        // The move is all-or-nothing: it happens only if every pair passes buffer.biei, and then
        // each first list is appended to its second list and emptied, e.g. first [A, B] and second
        // [C] become [] and [C, A, B].
        if (buffer.Pairs.All(new Func<Pair2<List<FloatingImage>, List<FloatingImage>>, bool>(buffer.biei)))
        {
            foreach (Pair2<List<FloatingImage>, List<FloatingImage>> pair in buffer.Pairs)
            {
                pair.GetSecond().AddRange(pair.GetFirst());
                pair.GetFirst().Clear();
            }
        }
    }

    private static void RebuildParagraphGroups(IEnumerable<ContentSource2> sources)
    {
        foreach (IReadOnlyList<LayoutContext8> contexts in sources.SelectMany<ContentSource2, HeaderFooterContent>(GetHeaderFooters).Select(DelegateCache.ContextListSelector ?? (DelegateCache.ContextListSelector = new Func<HeaderFooterContent, IReadOnlyList<LayoutContext8>>(DelegateCache.Instance.bieb))))
        {
            // Iterates a copy of the contexts, so changes that ehvn may make to the underlying
            // list do not disturb the enumeration.
            foreach (LayoutContext8 context in contexts.ToArray())
            {
                IEnumerable<Paragraph2> paragraphs = context.zjw().GetItems();
                if (paragraphs.Any(DelegateCache.ParagraphPredicate ?? (DelegateCache.ParagraphPredicate = new Func<Paragraph2, bool>(DelegateCache.Instance.biea))))
                {
                    foreach (Paragraph2 paragraph in paragraphs)
                    {
                        // Only paragraphs whose emry and actu counts differ have their floating
                        // images moved.
                        if (paragraph.emry().Count != paragraph.actu().Count)
                        {
                            // ToArray snapshots the images before RemoveShape is called on each
                            // one, so the loop never reads a collection it may be changing; each
                            // image is then marked Floating and added to actv.
                            foreach (FloatingImage image in paragraph.emry().OfType<FloatingImage>().ToArray())
                            {
                                paragraph.RemoveShape(image);
                                image.SetPositionMode(ItemState2.Floating);
                                paragraph.actv().Add(image);
                            }
                        }
                    }

                    // GetItems is read again here, so the group reflects the paragraphs after the
                    // images have moved.
                    TypeTagNode node = new TypeTagNode(new ParagraphBoundsGroup(context.zjw().GetItems().ToArray()));
                    node.zjv(context.zjy());
                    context.zjx().ehvn(context, node);
                }
            }
        }
    }

    private static IEnumerable<HeaderFooterContent> GetHeaderFooters(ContentSource2 source)
    {
        return source.erwa()
            .Where(DelegateCache.HeaderFooterPredicate ?? (DelegateCache.HeaderFooterPredicate = new Func<KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent>, bool>(DelegateCache.Instance.biea)))
            .Select(DelegateCache.HeaderFooterSelector ?? (DelegateCache.HeaderFooterSelector = new Func<KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent>, HeaderFooterContent>(DelegateCache.Instance.bieb)));
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Each field is filled on first use through a ?? assignment and reused by later calls.
        /// </summary>
        public static Func<LayoutContext8, float> ContextMeasure;
        public static Func<HeaderFooterContent, float> HeaderFooterMeasure;
        public static Func<ContentSource2, SectionPair<ContentSource2, HeaderFooterContent>> SectionPairSelector;
        public static Func<SectionPair<ContentSource2, HeaderFooterContent>, bool> SkipPairPredicate;
        public static Func<LayoutContext8, float> ColumnWidthSelector;
        public static Func<LayoutElement2, float> ElementMeasure;
        public static Func<LayoutContext8, float> SecondContextMeasure;
        public static Func<LayoutElement2, float> SecondElementMeasure;
        public static Func<SectionPair<ContentSource2, HeaderFooterContent>, Pair2<List<FloatingImage>, List<FloatingImage>>> ImageListSelector;
        public static Func<HeaderFooterContent, IReadOnlyList<LayoutContext8>> ContextListSelector;
        public static Func<RunSequence, bool> RunPredicate;
        public static Func<Paragraph2, bool> ParagraphPredicate;
        public static Func<KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent>, bool> HeaderFooterPredicate;
        public static Func<KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent>, HeaderFooterContent> HeaderFooterSelector;
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed class ParagraphFilter
    {
        public FloatingImage Image;
        public Func<FloatingImage, bool> Predicate;
    }

    private sealed partial class ParagraphPairBuffer
    {
        /// <summary>
        /// Assigned before the All check, because biei is bound to this same buffer instance.
        /// </summary>
        public Pair2<List<FloatingImage>, List<FloatingImage>>[] Pairs;
        public Func<FloatingImage, bool> ImageFilter;
    }
}
