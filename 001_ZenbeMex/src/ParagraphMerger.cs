/*
 * Joins the last paragraph already placed in a header or footer part with the first paragraph of
 * the next section drawn into it, when their formatting is close enough. Draw must be called first
 * to set the part and read page height and margins. DrawWithLayers is then called for each
 * section: it records the new section's first paragraph, either merges it into the stored last
 * paragraph or adds all elements unchanged, and then stores the new section's last paragraph and
 * bounds for the next call. Present moves a last paragraph that almost reaches the text area
 * bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ParagraphMerger : IRenderTarget
{
    /// <summary>
    /// Part receiving the merged or appended elements, set by Draw.
    /// </summary>
    private HeaderFooterPart currentPart;

    private LayoutElement3 lastElement;

    private LayoutElement3 firstElement;

    /// <summary>
    /// Paragraph and bounds of the previously drawn section. They stay null until a section has
    /// been drawn, which blocks merging on the first call.
    /// </summary>
    private ContainerNode2 lastParagraph;

    /// <summary>
    /// Paragraph and bounds of the section currently being drawn, set by SetNextSection.
    /// </summary>
    private ContainerNode2 firstParagraph;
    private ParagraphBoundsGroup lastBounds;
    private ParagraphBoundsGroup firstBounds;

    //Stores page height.
    private float pageHeight;

    //Stores top page margin (without header distance).
    private float topMargin;

    //Stores bottom page margin (without footer distance).
    private float bottomMargin;

    //Stores text area height.
    private float textAreaHeight;


    public ParagraphMerger() : base()
    {
    }

    //Initializes the object with the current page information.
    public void Draw(HeaderFooterPart d)
    {
        // Resets all per-section state, so no merge can happen until DrawWithLayers has stored a
        // last paragraph.
        currentPart = d;
        lastElement = d.GetElements().LastOrDefault<LayoutElement3>();
        firstElement = null;
        lastParagraph = null;
        firstParagraph = null;

        this.lastBounds = null;
        this.firstBounds = null;

        // Missing page attributes count as 0, so the text area height can be 0 or negative.
        this.pageHeight = d.GetAttributes().Contains(PropertyKey.PageHeight) ? (float)d.GetAttributes()[PropertyKey.PageHeight] : 0f;
        this.topMargin = d.GetAttributes().Contains(PropertyKey.TopMargin) ? (float)d.GetAttributes()[PropertyKey.TopMargin] : 0f;
        this.bottomMargin = d.GetAttributes().Contains(PropertyKey.BottomMargin) ? (float)d.GetAttributes()[PropertyKey.BottomMargin] : 0f;

        this.textAreaHeight = this.pageHeight - this.topMargin - this.bottomMargin;
    }

    public void DrawWithLayers(qtm d, IReadOnlyList<LayoutElement3> e, IReadOnlyList<LayoutContext8> x)
    {
        // Data checks
        if ((e != null && e.Count < 1) || (x != null && x.Count < 1))
        {
            // An empty list ends the call without storing any state. Null lists pass this check.
            return;
        }

        // The incoming first paragraph must be known before CanMerge compares it with the stored
        // last one.
        this.SetNextSection(e, x);

        if (this.CanMerge(d))
        {
            // Attributes are merged only when the earlier paragraph has at most two child bounds
            // and the incoming one has more, so the longer paragraph's line settings win.
            if (this.ShouldMergeAttributes())
            {
                this.MergeAttributes();
            }

            // Element 0 of the incoming list is the paragraph just merged. The loop below adds the
            // rest unchanged.
            this.MergeParagraphs();

            // Append leftovers to marged paragraph. Usually no leftovers.
            for (int i = 1; i < e.Count; i++)
            {
                this.currentPart.AddElement(e[i]);
            }
        }
        else
        {
            // The stored last paragraph is moved up if needed before new elements are added after
            // it.
            this.Present();

            ((LayoutElement3)this.currentPart).AddElements(e);
        }

        // This section becomes the earlier one for the next call.
        this.SetCurrentSection(e, x);
    }

    //Calculates text area bottom and checks header marging overflow.
    public void Present()
    {
        //Determine whether last header paragraph overflows the header margin and moves the header paragraph bottom to top if it does.
        float headerBottomOverflow = this.textAreaHeight - this.lastBounds?.Bounds().Bottom ?? 0;

        //If header margin is too small for header text, move whole header down.
        if (headerBottomOverflow < 5 && headerBottomOverflow > 0 && this.lastParagraph != null && this.lastBounds != null)
        {
            //Calculate the boundaries of the header and the header marging.
            if (this.textAreaHeight > this.lastBounds.Bounds().Top && this.lastParagraph.GetAttributes().Contains(PropertyKey.SpaceBefore))
            {
                // The gap between the text area bottom and the last bounds' bottom is 0 when no
                // bounds are stored. Only gaps strictly between 0 and 5 trigger a move, and only
                // when the bounds' top is above the text area bottom and the paragraph has space
                // before.
                float paraSpaceBefore = (float)this.lastParagraph.GetAttributes()[PropertyKey.SpaceBefore];
                float indBelowPara = this.lastParagraph.GetAttributes().Contains(PropertyKey.TopMargin) ? (float)this.lastParagraph.GetAttributes()[PropertyKey.TopMargin] : 0;

                //Do we need to move the header? 
                if (paraSpaceBefore > this.lastBounds.Bounds().Height)
                {
                    /*move the header text: 
                    - feed it from its own white space
                    - add below indentation with the same amount*/
                    float delta = Math.Min(3, 5 - headerBottomOverflow);
                    // Moves the paragraph up by delta, at most 3. Example: text area 700 and
                    // bottom 697 give a gap of 3, so delta is min(3, 2) = 2. Space before drops by
                    // 2, the top margin gains 2, and positioned elements move up 2. This runs only
                    // when space before is larger than the bounds' height, so space before stays
                    // positive.
                    this.lastParagraph.GetAttributes()[PropertyKey.SpaceBefore] = paraSpaceBefore - delta;
                    this.lastParagraph.GetAttributes()[PropertyKey.TopMargin] = indBelowPara + delta;
                    foreach (LayoutElement3 element in this.lastParagraph.GetElements())
                    {
                        var space = element as PositionedElement;
                        if (space != null)
                        {
                            space.SetY(space.GetY() - delta);
                        }
                    }
                }
            }
        }
    }

    //Returns the paragraph container held by this element, if any.
    private static ContainerNode2 GetContainer(LayoutElement3 d)
    {
        // Finds the paragraph container for an element: the element itself, or the last container
        // inside the last NodeGroup child of a NodeGroup. Otherwise null, which blocks merging.
        if (d == null)
        {
            return null;
        }

        ContainerNode2 h = d as ContainerNode2;

        if (h != null)
        {
            return h;
        }

        NodeGroup t = d as NodeGroup;

        if (t != null)
        {
            LayoutElement3 e = t.GetElements().LastOrDefault(j => j is NodeGroup)
                ?.GetElements().LastOrDefault(j => j is ContainerNode2);
            return e as ContainerNode2;
        }

        return null;
    }

    //Sets section start border, first header paragraph and neighbor sections vertical join info.
    private void SetNextSection(IEnumerable<LayoutElement3> d, IReadOnlyList<LayoutContext8> e)
    {
        this.firstElement = d.FirstOrDefault();
        this.firstParagraph = this.firstElement as ContainerNode2;
        // Only the first layout context's bounds describe the incoming first paragraph.
        this.firstBounds = e[0].GetBoundsGroup();
    }

    //Prepares for header section floating.
    private void SetCurrentSection(IReadOnlyList<LayoutElement3> d, IReadOnlyList<LayoutContext8> e)
    {
        // Indexes the last entries directly, so both lists must be non-empty. DrawWithLayers
        // returns early on empty lists.
        this.lastElement = d[d.Count - 1];
        this.lastParagraph = GetContainer(this.lastElement);
        this.lastBounds = e[e.Count - 1].GetBoundsGroup();
    }

    //Checks whether this paragraph can merge with a neighbor section.
    private bool CanMerge(qtm d)
    {
        // Merging needs a part with at most one section, a default qtm argument, both paragraphs
        // present and no more than 500 elements combined.
        if (this.currentPart.GetSectionCount() > 1 || d != default(qtm) || this.firstElement == null || this.lastParagraph == null || this.firstParagraph == null || (this.lastParagraph?.GetElements().Count + this.firstParagraph?.GetElements().Count) > 500)
        {
            return false;
        }

        PropertyBag4 t = this.lastParagraph.GetAttributes();
        PropertyBag4 i = this.firstParagraph.GetAttributes();

        // All formatting checks must pass, and the incoming paragraph's first-line indent, when
        // present, must be within 0.1 of zero so its first line continues flush.
        return this.OtherAttributesMatch(t, i) && this.AlignmentsMatch(t, i) && this.LineSpacingsMatch(t, i) && this.LeftIndentsMatch(t, i) && this.RightIndentsMatch(t, i)
             && (!i.Contains(PropertyKey.FirstLineIndent) || FloatComparer.AreClose((float)i[PropertyKey.FirstLineIndent], 0, 0.1));
    }

    /// <summary>
    /// Both absent matches, and only one present does not. Left and Justify are also accepted
    /// together, unless both paragraphs have more than two child bounds.
    /// </summary>
    private bool AlignmentsMatch(PropertyBag4 d, PropertyBag4 e)
    {
        if (!d.Contains(PropertyKey.ParagraphAlignment) && !e.Contains(PropertyKey.ParagraphAlignment))
        {
            return true;
        }

        if (!d.Contains(PropertyKey.ParagraphAlignment) || !e.Contains(PropertyKey.ParagraphAlignment))
        {
            return false;
        }

        ZenbeMex.ParagraphAlignment alignment = (ZenbeMex.ParagraphAlignment)d[PropertyKey.ParagraphAlignment];
        ZenbeMex.ParagraphAlignment alignment2 = (ZenbeMex.ParagraphAlignment)e[PropertyKey.ParagraphAlignment];

        if (alignment == alignment2)
        {
            return true;
        }

        return ((alignment == ZenbeMex.ParagraphAlignment.Left && alignment2 == ZenbeMex.ParagraphAlignment.Justify) || (alignment == ZenbeMex.ParagraphAlignment.Justify && alignment2 == ZenbeMex.ParagraphAlignment.Left))
            && (this.lastBounds != null && this.firstBounds != null && !(this.lastBounds.GetChildren().Count > 2 && this.firstBounds.GetChildren().Count > 2));
    }

    /// <summary>
    /// Right indents within 5 of each other match. A larger difference is still accepted unless
    /// both paragraphs have more than two child bounds.
    /// </summary>
    private bool RightIndentsMatch(PropertyBag4 d, PropertyBag4 e)
    {
        if (!d.Contains(PropertyKey.RightIndent) && !e.Contains(PropertyKey.RightIndent))
        {
            return true;
        }

        if (!d.Contains(PropertyKey.RightIndent) || !e.Contains(PropertyKey.RightIndent))
        {
            return false;
        }

        float y = (float)d[PropertyKey.RightIndent];
        float x = (float)e[PropertyKey.RightIndent];

        if (FloatComparer.AreClose(y, x, 5))
        {
            return true;
        }

        return this.lastBounds != null && this.firstBounds != null && !(this.lastBounds.GetChildren().Count > 2 && this.firstBounds.GetChildren().Count > 2);
    }

    /// <summary>
    /// Left indents within 5 match, and when the earlier paragraph has one child bound, any
    /// difference is accepted.
    /// </summary>
    private bool LeftIndentsMatch(PropertyBag4 d, PropertyBag4 e)
    {
        if (!d.Contains(PropertyKey.LeftIndent) && !e.Contains(PropertyKey.LeftIndent))
        {
            return true;
        }

        if (!d.Contains(PropertyKey.LeftIndent) || !e.Contains(PropertyKey.LeftIndent))
        {
            return false;
        }

        float x = (float)d[PropertyKey.LeftIndent];
        float y = (float)e[PropertyKey.LeftIndent];

        if (this.lastBounds.GetChildren().Count == 1 || FloatComparer.AreClose(x, y, 5)) // Same indentation or single-lined header.
        {
            return true;
        }

        return false;
    }

    private bool LineSpacingsMatch(PropertyBag4 d, PropertyBag4 e)
    {
        bool dw = d.Contains(PropertyKey.LineSpacing);
        bool ew = e.Contains(PropertyKey.LineSpacing);
        bool dr = d.Contains(PropertyKey.LineSpacingRule);
        bool er = e.Contains(PropertyKey.LineSpacingRule);

        if (!dw && !ew)
        {
            return true;
        }

        // A side without line spacing still matches when that side has a single child bound.
        if ((!dw && this.lastBounds.GetChildren().Count == 1) || (!ew && this.firstBounds.GetChildren().Count == 1))
        {
            return true;
        }

        if (!dw || !ew)
        {
            return false;
        }

        float y = (float)d[PropertyKey.LineSpacing];
        float x = (float)e[PropertyKey.LineSpacing];

        // With both spacings present but no rule on either side, only the values are compared; a
        // rule on one side only never matches. This also keeps the rule casts below from reading
        // absent keys.
        if (!dr || !er)
        {
            return !dr && !er && FloatComparer.AreClose(y, x, 0.5);
        }

        ZenbeMex.LineSpacingRule firstLineSpacingRule = (ZenbeMex.LineSpacingRule)d[PropertyKey.LineSpacingRule];
        ZenbeMex.LineSpacingRule lastLineSpacingRule = (ZenbeMex.LineSpacingRule)e[PropertyKey.LineSpacingRule];

        if (FloatComparer.AreClose(y, x, 0.5) && firstLineSpacingRule == lastLineSpacingRule)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The paragraph mark is added before the new elements, so it stays between the old and the new
    /// text.
    /// </summary>
    private void MergeParagraphs()
    {
        EnsureParagraphMark(this.lastParagraph);

        // The earlier paragraph's space before is read once and is part of the downward shift for
        // every moved element.
        float indBelowPara = this.lastParagraph.GetAttributes().Contains(PropertyKey.SpaceBefore) ? (float)this.lastParagraph.GetAttributes()[PropertyKey.SpaceBefore] : 0;

        // Move following elements below.
        foreach (LayoutElement3 hsdElement in this.firstParagraph.GetElements())
        {
            this.lastParagraph.AddElement(hsdElement);

            var space = hsdElement as PositionedElement;
            if (space != null && space.GetKind() != 0)
            {
                // Positioned elements of kind 0 keep their Y. The rest move below the earlier
                // paragraph, e.g. height 14 and space before 6 shift them by 20.
                space.SetY(space.GetY() + (this.lastBounds.Bounds().Height + indBelowPara));
            }
        }
    }

    /// <summary>
    /// Adds a mark when the last element is not a text part or its text is non-blank and does not
    /// end in a space. The mark copies every attribute of the last NodeGroup child. Without one,
    /// nothing is added.
    /// </summary>
    private void EnsureParagraphMark(ContainerNode2 d)
    {
        var lastParagraphMark = this.lastParagraph.GetElements().LastOrDefault<LayoutElement3>() as LayoutPart2;
        if (lastParagraphMark == null || (!string.IsNullOrWhiteSpace(lastParagraphMark.GetText()) && lastParagraphMark.GetText()[lastParagraphMark.GetText().Length - 1] != ' '))
        {
            LayoutElement3 paraMarkHolder = d.GetElements().LastOrDefault(j => j is NodeGroup);
            if (paraMarkHolder != null)
            {
                LayoutPart2 lastParagraphMark2 = new LayoutPart2(StringTable2.Lookup(-2076895500), FootnoteStyle.ParagraphMark, new PropertyBag4(), 0, 0f);
                foreach (PropertyKey key in paraMarkHolder.GetAttributes().GetKeys())
                {
                    lastParagraphMark2.GetAttributes()[key] = paraMarkHolder.GetAttributes()[key];
                }

                d.AddElement(lastParagraphMark2);
            }
        }
    }

    private void MergeAttributes()
    {
        // We are merging lines from the next element into current element.
        PropertyBag4 currentAttrs = this.lastParagraph.GetAttributes();
        // MergeSpacing runs first, then the indent adjustment reads both bags before the
        // overwrites below change the current one.
        PropertyBag4 nextAttrs = this.firstParagraph.GetAttributes();

        this.MergeSpacing(currentAttrs, nextAttrs);
        this.AdjustLeftIndent(currentAttrs, nextAttrs);
        this.ClearKeepWithNext(currentAttrs);

        // Common (single line) values.
        if (nextAttrs.Contains(PropertyKey.RightIndent))
        {
            currentAttrs[PropertyKey.RightIndent] = nextAttrs[PropertyKey.RightIndent];
        }

        if (nextAttrs.Contains(PropertyKey.LineSpacingRule))
        {
            currentAttrs[PropertyKey.LineSpacingRule] = nextAttrs[PropertyKey.LineSpacingRule];
        }

        if (nextAttrs.Contains(PropertyKey.LineSpacing))
        {
            currentAttrs[PropertyKey.LineSpacing] = nextAttrs[PropertyKey.LineSpacing];
        }

        if (nextAttrs.Contains(PropertyKey.ParagraphAlignment))
        {
            currentAttrs[PropertyKey.ParagraphAlignment] = nextAttrs[PropertyKey.ParagraphAlignment];
        }
    }

    /// <summary>
    /// True only when both bounds and both paragraphs exist, the earlier paragraph has at most two
    /// child bounds and the incoming one has strictly more.
    /// </summary>
    private bool ShouldMergeAttributes()
    {
        return this.lastBounds != null && this.firstBounds != null &&
            this.lastBounds.GetChildren().Count <= 2 && this.firstBounds.GetChildren().Count > this.lastBounds.GetChildren().Count && this.lastParagraph != null && this.firstParagraph != null;
    }

    private void AdjustLeftIndent(PropertyBag4 d, PropertyBag4 e)
    {
        // Applies only when the earlier paragraph has a single child bound and the incoming one
        // has a left indent.
        if (this.lastBounds.GetChildren().Count == 1 && e.Contains(PropertyKey.LeftIndent))
        {
            // The header fits into the first line.
            float newLastLineLeftIndent = (float)e[PropertyKey.LeftIndent];
            float oldLastLineLeftIndent = d.Contains(PropertyKey.LeftIndent) ? (float)d[PropertyKey.LeftIndent] : 0;

            // When the head element is an IndentedNode, the new indent goes into its math line
            // indent attribute and the paragraph indents are left as they are.
            IndentedNode info = this.lastParagraph.GetHeadElement() as IndentedNode;
            if (info != null)
            {
                info.GetAttributes()[PropertyKey.MathLineIndent] = newLastLineLeftIndent;
            }
            else
            {
                // Common case. There is a single indentation.
                d[PropertyKey.LeftIndent] = newLastLineLeftIndent;
                // The first line keeps its old position. Example: old indent 36 and new 18 give
                // left indent 18 and first-line indent 18, so the first line still starts at 36.
                d[PropertyKey.FirstLineIndent] = oldLastLineLeftIndent - newLastLineLeftIndent;
            }
        }
    }

    /// <summary>
    /// Keep-with-next is turned off when either paragraph has a single child bound.
    /// </summary>
    private void ClearKeepWithNext(PropertyBag4 d)
    {
        if (this.lastBounds.GetChildren().Count == 1 || this.firstBounds.GetChildren().Count == 1)
        {
            d[PropertyKey.KeepWithNext] = false;
        }
    }
}
