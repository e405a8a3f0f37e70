/// <summary>
/// Finds the locator element for a field start and walks page boxes from there. ResolveParagraph
/// searches each box's layout tree for a paragraph in the direction the ResolveContext chooses.
/// VisitFieldRange offers each box's first-to-last paragraph range to a filter, and the measure,
/// count and update methods act on the locator element. Subclasses supply the locator, the root
/// node, the updatable flag and the refresh target. Every method here returns early, with null, -1
/// or false, when GetFieldLocator finds nothing, and the DocumentState passed in is exposed through
/// Options.
/// </summary>
internal abstract class FieldResultResolver : FieldVisitorBase
{
    private readonly DocumentState state;
    protected abstract FieldCharElement GetFieldLocator(ZenbeMex.Fields.FieldStart fieldStart);
    protected abstract BoxInfo GetRootNode();
    internal abstract void SetRefreshTarget(LayoutNode11 target);
    protected abstract bool IsUpdatable();
    protected FieldResultResolver(DocumentState state)
    {
        this.state = state;
    }
    /// <summary>
    /// FindParagraph returns this when its search runs off the current box; ResolveParagraph treats
    /// it like no result and moves on to the next box.
    /// </summary>
    private static readonly object StopMarker = new object();
    internal override ZenbeMex.Paragraph ResolveParagraph(ZenbeMex.Fields.FieldStart fieldStart, ResolveContext context)
    {
        FieldCharElement element = GetFieldLocator(fieldStart);
        if (element == null)
        {
            return null;
        }
        // The walk stops at the box that boundary.evpj() returns, and evpi receives the start box
        // and any paragraph that context.amnr accepts.
        FieldRangeBoundary boundary = Options.GetCounters().ccwm(fieldStart);
        BoxInfo startBox = GetStartBox(element);
        for (BoxInfo box = startBox; object.ReferenceEquals(box, boundary.evpj()) == false && box != null; box = box.epqh())
        {
            object found = FindParagraph(box, box, context);
            // StopMarker and null both mean this box had no paragraph, so context.ecch() is called
            // and the walk goes on with the next box from epqh().
            if (found != null && found != StopMarker)
            {
                ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)found;
                if (context.amnr(paragraph))
                {
                    boundary.evpi(startBox);
                    boundary.evpi(paragraph);
                }
                return paragraph;
            }
            context.ecch();
        }
        // When no box yields a paragraph, the start box is still handed to the boundary if
        // amnr(null) agrees, and the answer is whatever ecch makes of the boundary's evpi() node.
        if (context.amnr(null))
        {
            boundary.evpi(startBox);
        }
        return context.ecch((ZenbeMex.Node)boundary.evpi());
    }
    internal override void VisitFieldRange(ZenbeMex.Fields.FieldStart fieldStart, IRangeFilter filter)
    {
        FieldCharElement element = GetFieldLocator(fieldStart);
        if (element == null)
        {
            return;
        }
        // Walks every box from the start box and offers the range between its first and last
        // paragraphs; the first range the filter accepts ends the walk, and boxes missing either
        // end are skipped.
        for (BoxInfo box = GetStartBox(element); box != null; box = box.epqh())
        {
            ZenbeMex.Node first = FindBoundaryNode(box, true);
            ZenbeMex.Node last = FindBoundaryNode(box, false);
            if (first != null && last != null && filter.Accept(new NodeRange(first, last), box))
            {
                return;
            }
        }
    }
    /// <summary>
    /// Falls back to the subclass's root node when the locator element has no page.
    /// </summary>
    private BoxInfo GetStartBox(FieldCharElement element)
    {
        BoxInfo box = element.AsPage();
        if (box == null)
        {
            box = GetRootNode();
        }
        return box;
    }
    /// <summary>
    /// Descends only through first children (or last children when fromStart is false) until it
    /// reaches a line, then returns the paragraph formatted by that line's parent. It returns null
    /// if any step down the chain lacks one, without trying siblings.
    /// </summary>
    private static ZenbeMex.Node FindBoundaryNode(LayoutEntity entity, bool fromStart)
    {
        if (entity == null)
        {
            return null;
        }
        if (entity.Kind() == DocumentPartKinds.Line)
        {
            ContainerNode4 line = (ContainerNode4)entity.GetParent();
            ParagraphFormatter formatter = line.dngd() as ParagraphFormatter;
            if (formatter != null && formatter.GetParagraph() != null)
            {
                return formatter.GetParagraph();
            }
        }
        else
        {
            CompositeNode5 composite = entity as CompositeNode5;
            if (composite != null)
            {
                return FindBoundaryNode(fromStart ? composite.FirstChild() : composite.LastChild(), fromStart);
            }
        }
        return null;
    }
    /// <summary>
    /// Returns a Paragraph, StopMarker or null. Children are scanned forwards when context.amnz()
    /// is true and backwards otherwise, recursing into composites; any non-null result from a
    /// nested container, StopMarker included, ends the scan.
    /// </summary>
    private static object FindParagraph(BoxInfo box, CompositeNode5 container, ResolveContext context)
    {
        {
            LayoutEntity entity = context.amnz() ? container.FirstChild() : container.LastChild();
            for (; entity != null; entity = context.amnz() ? entity.NextEntity() : entity.PreviousEntity())
            {
                ZenbeMex.Paragraph result, paragraph;
                if (entity.Kind() == DocumentPartKinds.Line)
                {
                    ContainerNode4 line = (ContainerNode4)entity.GetParent();
                    ParagraphFormatter formatter = line.dngd() as ParagraphFormatter;
                    if (formatter != null && formatter.GetParagraph() != null)
                    {
                        // ecch decides whether the line's paragraph is the answer, and a non-null
                        // result ends the search.
                        result = context.ecch(formatter.GetParagraph());
                        if (result != null)
                        {
                            return result;
                        }
                        paragraph = formatter.GetParagraph();
                        bool isFrame = formatter.GetMetrics().aspp();
                        // Then follows the fhfw chain of paragraphs, offering each to ecch. The
                        // chain continues while property 130 equals bdni, or while Frame equals
                        // bdni and the starting metrics are not marked by aspp; otherwise it
                        // stops.
                        while (true)
                        {
                            ZenbeMex.Paragraph next = paragraph.fhfw() as ZenbeMex.Paragraph;
                            paragraph = next;
                            if (paragraph == null)
                            {
                                break;
                            }
                            PropertyBag4 properties = new PropertyBag4();
                            paragraph.fhlv().eeky(properties, 130, 10);
                            if (properties.eeky(130) != BoolValue.bdni && (properties.Frame() != BoolValue.bdni || isFrame))
                            {
                                break;
                            }
                            result = context.ecch(paragraph);
                            if (result != null)
                            {
                                return result;
                            }
                        }
                    }
                    // Jumps to the line reached by dnga (forward) or dnfy (backward). If that line
                    // lies on another page box the search stops with StopMarker; otherwise the
                    // loop's step moves past it.
                    entity = context.amnz() ? line.dnga() : line.dnfy();
                    if (entity.AsPage() != box)
                    {
                        return StopMarker;
                    }
                }
                else
                {
                    CompositeNode5 composite = entity as CompositeNode5;
                    if (composite != null)
                    {
                        object found = FindParagraph(box, composite, context);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// -1 means no locator; otherwise bvjz is given the field and then the state, and the second
    /// call's value is returned.
    /// </summary>
    protected override int MeasureField(ZenbeMex.Fields.Field field)
    {
        FieldCharElement element = GetFieldLocator(field.Start);
        if (element == null)
        {
            return -1;
        }
        element.bvjz(field);
        return element.bvjz(state);
    }
    protected override int CountFieldResultNodes(ZenbeMex.Fields.FieldStart fieldStart)
    {
        FieldCharElement element = GetFieldLocator(fieldStart);
        if (element == null)
        {
            return -1;
        }
        // -1 is also returned when the locator element is not on a page.
        BoxInfo box = element.AsPage();
        if (box == null)
        {
            return -1;
        }
        return CountFollowing(box.blbf());
    }
    /// <summary>
    /// Counts the sections after the given one along the dxqz chain, not counting the starting
    /// section: a section followed by two more gives 2, and a last section gives 0.
    /// </summary>
    private static int CountFollowing(SectionLayout section)
    {
        int count = 0;
        for (SectionLayout current = section.dxqz(); current != null; current = current.dxqz())
        {
            count++;
        }
        return count;
    }
    /// <summary>
    /// force bypasses only the field-type check. The updatable flag must still match field.ffdf()
    /// and a locator must exist before bvjt runs and true is returned.
    /// </summary>
    internal override bool TryUpdateField(ZenbeMex.Fields.Field field, bool force)
    {
        if (!force && !FieldRules.IsIncludingField(field.Type))
        {
            return false;
        }
        if (IsUpdatable() != field.ffdf())
        {
            return false;
        }
        FieldCharElement element = GetFieldLocator(field.Start);
        if (element == null)
        {
            return false;
        }
        element.bvjt(field, this, force);
        return true;
    }
    internal override DocumentState Options
    {
        get
        {
            return state;
        }
    }
}
