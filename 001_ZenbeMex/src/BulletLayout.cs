/*
 * Turns a group of paragraphs into a bulleted-list node tree. EnumerateBlocks collects the
 * paragraphs that start with a section. AssignLevels sorts them and gives each a nesting level
 * from how its left or right edge lines up with earlier ones. BuildRenderContexts splits all
 * children into one group per level-assigned paragraph, and each group is laid out by the owner
 * and appended under an IndentedNode for its level. The context's current element is attached to
 * the first group only, because mCurrentElement is cleared after each group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class BulletLayout : TextFrameLayout
{
    /// <summary>
    /// Built by formatting a looked-up template with the '•' character; the constructor measures it
    /// to get mBulletHeight.
    /// </summary>
    private static readonly string BulletText = string.Format(StringTable2.Lookup(-2076934277), '•');

    /// <summary>
    /// Height of BulletText measured in a size-1 font, set once in the constructor.
    /// </summary>
    private readonly float mBulletHeight;
    private readonly ItemPool mItemPool;
    private readonly IBoundsProvider mBoundsProvider;
    private readonly IFontDescriptor mBulletFont;
    /// <summary>
    /// Set from the context at the start of EnumerateBlocks and attached by LayoutGroup; it is
    /// reset to null after the first group, so later groups get null attached.
    /// </summary>
    private LayoutElement2 mCurrentElement;

    public BulletLayout(ILayoutSource source, IFontFactory2 fontFactory, LayoutOptions8 options, IBoundsProvider boundsProvider)
        : base(source, options)
    {
        mItemPool = new ItemPool();
        mBulletHeight = fontFactory.CreateFont(StringTable2.Lookup(-2076913400), 1f, FontStyle.Regular)
            .MeasureString(FontResolver.CreateMeasureText(BulletText)).Height;
        // A separate 12-point font is stored for bullets, while the size-1 font above is used only
        // for measuring.
        mBulletFont = fontFactory.CreateFont(StringTable2.Lookup(-2076888577), 12f, FontStyle.Regular);
        mBoundsProvider = boundsProvider;
    }

    protected override IEnumerable<LayoutElement3> EnumerateBlocks(LayoutContext8 context)
    {
        // With no children there is nothing to lay out, so an empty list is returned before any
        // child is cast to Paragraph2.
        if (context.GetGroup().GetChildren().Count == 0)
            return new List<LayoutElement3>();

        mCurrentElement = context.GetCurrentElement();

        List<Paragraph2> paragraphs = new List<Paragraph2>(GetSectionStartParagraphs(context));
        // AssignLevels sorts paragraphs in place, so paragraphs[0] below is the first paragraph in
        // sorted order, not in document order.
        IDictionary<Paragraph2, PositionInfo2> positions = AssignLevels(paragraphs);
        // Throws when no level was assigned, or when the first paragraph has no bullet or a bullet
        // kind of 0, because the result group is built from that kind.
        if (positions.Count == 0
            || paragraphs[0].FirstSection().GetBullet() == null
            || paragraphs[0].FirstSection().GetBullet().GetBulletKind() == 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077000822));
        }

        NodeGroup result = new NodeGroup(paragraphs[0].FirstSection().GetBullet().GetBulletKind());
        IList<RenderContext5> renderContexts = BuildRenderContexts(context, positions);

        int lastLevel = -1;
        IndentedNode currentNode = null;
        HashSet<int> handledLevels = new HashSet<int>();

        for (int i = 0; i < renderContexts.Count; i++)
        {
            LineContext line = new LineContext();
            line.Context = renderContexts[i];

            // The first item is indented by GetIndent; later items use the vertical gap between
            // their anchor paragraph and the element before it.
            float indent = result.GetItems().Count == 0
                ? GetIndent()
                : GetSpacingBefore(context, paragraphs, line.Context.GetRenderer());

            // A new IndentedNode is started only when the level changes, so consecutive contexts
            // at the same level share one node.
            if (lastLevel != line.Context.GetLayout().GetLevel())
            {
                PropertyBag4 properties;
                // Level properties are computed only the first time a level is seen: for levels 0,
                // 1, 0 the second level-0 node gets an empty property bag.
                if (!handledLevels.Contains(line.Context.GetLayout().GetLevel()))
                {
                    ParagraphBoundsGroup firstGroup = renderContexts.FirstOrDefault(line.Matches)?.GetDocument();
                    // minLeft is the smallest SelectWidth value among the matched group's
                    // paragraphs after its first, falling back to the document's start edge when
                    // there is no match or the group holds one paragraph.
                    float minLeft = firstGroup == null
                        ? line.Context.GetDocument().StartEdge(false)
                        : firstGroup.GetChildren().OfType<Paragraph2>().Skip(1).Select(DelegateCache.Instance.SelectWidth).DefaultIfEmpty(line.Context.GetDocument().StartEdge(false)).Min();
                    properties = CreateLevelProperties(line.Context.GetLayout(), line.Context.GetRenderer(), line.Context.GetDocument(), minLeft);
                    handledLevels.Add(line.Context.GetLayout().GetLevel());
                }
                else
                {
                    properties = new PropertyBag4();
                }

                currentNode = new IndentedNode(line.Context.GetLayout().GetLevel(), properties);
                result.Add(currentNode);
            }

            // Only the last context receives the trailing spacing from GetSpacing; all others get
            // 0.
            float spacing = i == renderContexts.Count - 1 ? GetSpacing() : 0f;
            LayoutGroup(line.Context.GetDocument(), currentNode, indent, spacing, context.GetContentSource(), context.GetContainer());
            mCurrentElement = null;
            lastLevel = line.Context.GetLayout().GetLevel();
        }

        return new List<LayoutElement3> { result };
    }

    /// <summary>
    /// Enumerable.First throws when no paragraph is in the format, and Last throws when no child
    /// precedes the anchor. With an anchor top of 120 and a previous bottom of 100, the result is
    /// 20.
    /// </summary>
    private static float GetSpacingBefore(LayoutContext8 context, List<Paragraph2> paragraphs, ColumnGroup format)
    {
        FormatAnchorContext anchor = new FormatAnchorContext();
        anchor.Format = format;
        anchor.Anchor = paragraphs.First(anchor.IsInFormat);
        LayoutElement2 previous = context.GetGroup().GetChildren().TakeWhile(anchor.PrecedesAnchor).Last();
        return anchor.Anchor.Bounds().Top - previous.Bounds().Bottom;
    }

    private static IEnumerable<Paragraph2> GetSectionStartParagraphs(LayoutContext8 context)
    {
        List<Paragraph2> paragraphs = new List<Paragraph2>();
        // The foreach casts every child to Paragraph2, so a non-paragraph child throws
        // InvalidCastException.
        foreach (Paragraph2 paragraph in context.GetGroup().GetChildren())
        {
            if (paragraph.StartsWithSection())
                paragraphs.Add(paragraph);
        }
        return paragraphs;
    }

    private static PositionInfo2 CreatePosition(Paragraph2 paragraph)
    {
        ColumnGroup section = paragraph.FirstSection();
        PositionInfo2 position = new PositionInfo2();
        // Left and right come from the first section's bounds; level starts at 0 and AssignLevels
        // overwrites it.
        position.SetLeft(paragraph.FirstSection().Bounds().Left);
        position.SetRight(paragraph.FirstSection().Bounds().Right);
        position.SetLevel(0);
        position.SetBullet(section.GetBullet());
        return position;
    }

    private static bool IsExtendedControlChar(char c)
    {
        // True for codes 127 through 160 inclusive, so 127 and 160 match but 126 and 161 do not.
        return c >= 127 && !(c > 160);
    }

    private static bool CanRender(string text, IFontDescriptor font)
    {
        if (text == StringTable2.Lookup(-2077000743))
            return false;

        // Otherwise every character's code must have a glyph in the font.
        return text.Select(DelegateCache.Instance.ToCharCode).ToList().All(font.HasGlyph);
    }

    private static void AddBulletProperties(PositionInfo2 position, PropertyBag4 properties)
    {
        // The bullet format is always added, but font and text are added only for BulletInfo
        // bullets.
        properties.Add(PropertyKey.BulletFormat, position.GetBullet().GetValue());
        BulletInfo bullet = position.GetBullet() as BulletInfo;
        if (bullet != null)
        {
            string prefix = bullet.GetPrefix();
            if (prefix == null)
                prefix = string.Empty;
            string suffix = bullet.GetSuffix() ?? string.Empty;
            // The middle character takes the level as its code, so level 2 yields U+0002 between
            // the prefix and the suffix; a null prefix or suffix counts as empty.
            string bulletChar = ((char)position.GetLevel()).ToString();
            string text = prefix + bulletChar + suffix;
            properties.Add(PropertyKey.BulletFont, bullet.GetFontName());
            properties.Add(PropertyKey.BulletText, text);
        }
    }

    private static bool HasSharedEdge(PositionInfo2 first, PositionInfo2 second)
    {
        // Two positions share an edge when FloatComparer.AreClose, called with 3d, accepts either
        // their right edges or their left edges.
        return FloatComparer.AreClose(first.GetRight(), second.GetRight(), 3d)
            || FloatComparer.AreClose(first.GetLeft(), second.GetLeft(), 3d);
    }

    private IList<RenderContext5> BuildRenderContexts(LayoutContext8 context, IDictionary<Paragraph2, PositionInfo2> positions)
    {
        List<RenderContext5> renderContexts = new List<RenderContext5>();
        RenderContext5 current = null;
        foreach (LayoutElement2 element in context.GetGroup().GetChildren())
        {
            Paragraph2 paragraph = (Paragraph2)element;
            // A paragraph with an assigned level starts a new context with its own bounds group.
            // Children before the first such paragraph are dropped because current is still null.
            if (positions.ContainsKey(paragraph))
            {
                // The paragraph is put into the pool, and the item taken back is what gets added
                // to the new group.
                mItemPool.Put(paragraph);
                Paragraph2 pooled = mItemPool.Take();
                PositionInfo2 position = positions[paragraph];
                current = new RenderContext5(new ParagraphBoundsGroup(), paragraph.FirstSection(), position);
                renderContexts.Add(current);
                paragraph = pooled;
            }
            // Paragraphs without a level join the group of the most recent level-assigned
            // paragraph.
            current?.GetDocument().Add(paragraph);
        }
        return renderContexts;
    }

    private IDictionary<Paragraph2, PositionInfo2> AssignLevels(List<Paragraph2> paragraphs)
    {
        SpanLookupContext lookup = new SpanLookupContext();
        if (paragraphs.Count == 0)
            return new Dictionary<Paragraph2, PositionInfo2>();

        // Sorts the caller's list in place.
        paragraphs.Sort(DelegateCache.Instance.CompareItems);

        PositionInfo2 previous = CreatePosition(paragraphs[0]);
        previous.SetLevel(0);
        List<PositionInfo2> levels = new List<PositionInfo2> { previous };
        int levelCount = 0;
        Dictionary<Paragraph2, PositionInfo2> result = new Dictionary<Paragraph2, PositionInfo2> { { paragraphs[0], previous } };

        for (int i = 1; i < paragraphs.Count; i++)
        {
            Paragraph2 paragraph = paragraphs[i];
            // One lookup object is reused for every paragraph, so the Matches predicate passed to
            // FindLast sees the current paragraph's position.
            lookup.Position = CreatePosition(paragraph);
            PositionInfo2 match = null;
            // An existing level is searched for only when the paragraph shares an edge with the
            // one just before it; otherwise the paragraph gets a new level.
            if (HasSharedEdge(previous, lookup.Position))
                match = levels.FindLast(lookup.Matches);

            if (match != null)
            {
                lookup.Position.SetLevel(match.GetLevel());
            }
            else
            {
                // At most 8 new levels are created, giving levels 0 to 8. A further unmatched
                // paragraph is left out of the result and does not become previous, so
                // BuildRenderContexts folds it into the group before it.
                if (levelCount >= 8)
                    continue;
                levelCount++;
                lookup.Position.SetLevel(levelCount);
                levels.Add(lookup.Position);
            }

            result.Add(paragraph, lookup.Position);
            previous = lookup.Position;
        }

        return result;
    }

    private void LayoutGroup(ParagraphBoundsGroup group, IndentedNode node, float indent, float spacing, ContentSource2 source, Container<LayoutContext8> container)
    {
        // The group is wrapped in a node that carries the content source, the container and the
        // current element before the owner lays it out with this item's indent and spacing.
        TypeTagNode groupContext = GetContext().CreateNode(group);
        groupContext.Attach(source);
        groupContext.Attach(container);
        groupContext.Attach(mCurrentElement);
        foreach (LayoutElement3 block in GetOwner().Layout(groupContext, indent, spacing, GetProperties(), GetBounds()))
        {
            node.Add(block);
        }
    }

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Shared instance whose delegates are passed to the LINQ and sort calls in this class.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed partial class FormatAnchorContext
    {
        /// <summary>
        /// Set by GetSpacingBefore before IsInFormat and PrecedesAnchor are passed as predicates.
        /// </summary>
        public ColumnGroup Format;
        public Paragraph2 Anchor;
    }

    private sealed partial class SpanLookupContext
    {
        /// <summary>
        /// Reassigned for each paragraph in AssignLevels before Matches is passed to FindLast.
        /// </summary>
        public PositionInfo2 Position;
    }

    private sealed partial class LineContext
    {
        /// <summary>
        /// Holds the render context whose Matches method is passed to FirstOrDefault in
        /// EnumerateBlocks.
        /// </summary>
        public RenderContext5 Context;
    }
}
