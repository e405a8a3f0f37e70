/*
 * Draws the runs of a laid-out page onto a FontProvider2 surface and reports each drawn item to an
 * IPageRenderer. BeginPage sets the current page and an empty run queue, opens a page context on
 * the surface and queues the line number. Callers then queue runs with AddElement or call direct
 * methods (tabs, field marks, form fields, images, rules, OLE check boxes); most direct methods
 * flush the queue first so drawing order is kept. FlushElements draws queued runs in three passes:
 * backgrounds, then text grouped by shared hyperlink, then strikethrough, underline and borders.
 * EndPage flushes, closes the context, draws page-level extras and clears the per-page state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Shaping;

/// <summary>
/// Provides helper methods for PageRenderer.
/// </summary>
internal sealed class ShapeRenderer2
{
    /// <summary>
    /// The UnderlineTracker is built over the same surface this class draws on. BorderPainter is
    /// always created in BorderMode.Inline. reversedOrder is read by RenderChildRuns and
    /// PrepareText to decide which of the two reverses a breakable run's output.
    /// </summary>
    internal ShapeRenderer2(FontProvider2 surface, IPageRenderer pageRenderer, FontResolver2 fontResolver, bool reversedOrder)
    {
        this.surface = surface;
        this.pageRenderer = pageRenderer;
        borderPainter = new BorderPainter(BorderMode.Inline);
        underlineTracker = new UnderlineTracker(surface);
        this.reversedOrder = reversedOrder;
        this.fontResolver = fontResolver;
    }
    /// <summary>
    /// Starts rendering of the specified page.
    /// </summary>
    internal void BeginPage(ShapeOffsetVisitor page)
    {
        currentPage = page;
        // The queue must exist before RenderLineNumber runs below, because it queues the line
        // number through AddElement.
        pendingRuns = new List<FieldRun>();
        // The dhgq test picks how the page context opens. EndPage repeats the same test to close
        // it the matching way: aupa plus etyf() here, or a reset of etyg to the origin in the
        // other branch.
        if (currentPage.GetOwnerShape().dhgq())
        {
            // Opens a context at the page position with a clip path built from RectangleF.Empty.
            surface.etyf(currentPage.GetPosition(), StringTable2.Lookup(-2076760334)).bcgk(PathData.aegy(RectangleF.Empty));
        }
        else
        {
            surface.etyg(currentPage.GetPosition());
        }
        pageElements = new List<Drawable>();
        RenderLineNumber();
        // Raises the WatchDog layout event for the page source after the page is set up.
        LayoutEvents.dejw(currentPage.GetSource(), PageLayoutEvent.WatchDog);
    }
    /// <summary>
    /// Completes rendering of the current page.
    /// </summary>
    internal void EndPage()
    {
        // Queued runs go out first, so that any underline they leave pending is included in the
        // flush that follows.
        FlushElements();
        FlushPendingUnderline();
        // Same dhgq test as in BeginPage, so the context opened there is the one closed here.
        if (currentPage.GetOwnerShape().dhgq())
        {
            pageRenderer.aupa();
            surface.etyf();
        }
        else
        {
            surface.etyg(new PointF(0.0f, 0.0f));
        }
        // Page elements are drawn after the page context is closed, so they are not inside it.
        RenderPageElements();
        // A rectangle the size of the page is drawn with the djnm() option value unless that
        // value's dicj() test holds.
        if (!surface.etyi().djnm().dicj())
        {
            surface.etyf(new RectangleF(currentPage.GetX(), currentPage.GetY(), currentPage.GetWidth(), currentPage.GetHeight()), surface.etyi().djnm());
        }
        if (!surface.etyi().djnn().dicj())
        {
            // The line's y is the page top plus the owner shape's dhfj converted by
            // UnitConverter.dpqx. It runs across the full page width.
            float num = currentPage.GetY() + UnitConverter.dpqx(currentPage.GetOwnerShape().dhfj());
            surface.etyf(new PointF[2]
            {
            new PointF(currentPage.GetX(), num),
            new PointF(currentPage.GetX() + currentPage.GetWidth(), num)
            }, false, surface.etyi().djnn());
        }
        // After EndPage, pendingRuns is null. AddElement would then throw, while FlushElements
        // just returns.
        currentPage = null;
        pageElements = null;
        pendingRuns = null;
    }
    private void FlushPendingUnderline()
    {
        // Returning here avoids an empty aupd/Invalidate pair on the page renderer.
        if (!underlineTracker.HasPendingUnderline())
        {
            return;
        }
        pageRenderer.aupd();
        underlineTracker.FlushUnderline();
        pageRenderer.Invalidate();
    }
    /// <summary>
    /// Renders the elements collected for the page.
    /// </summary>
    private void RenderPageElements()
    {
        foreach (Drawable item in pageElements)
        {
            surface.etyf(item);
        }
    }
    /// <summary>
    /// Renders the line number for the current page layout.
    /// </summary>
    private void RenderLineNumber()
    {
        var page = (LayoutNode2)currentPage.GetSource();
        // No line number is drawn unless the yfg option on the source holds.
        if (!page.dhez().aqxa().yfg())
        {
            return;
        }
        // A dhge() value of zero or less means the line has no number to show.
        if (page.dhge() <= 0)
        {
            return;
        }
        var sect = (BoundsInfo)page.dhez().dnxe();
        DocumentContext3 context = sect.cbrd();
        // The number is drawn as the decimal text of dhge().
        TextRun4 lineNumber = new TextRun4(page.dhge().ToString());
        lineNumber.SetDocument(BaselineShift.drzp(context.dejv().eedd()));
        lineNumber.SetContainer(page);
        // When cmjz() holds, the number sits cmjk() past the right edge of the container.
        // Otherwise it is placed to the left: with cmjk 360, number width 200 and page.Left 1440,
        // the left is -360 - 200 - 1440 = -2000.
        if (sect.cbrc().cmjz())
        {
            lineNumber.SetLeft(page.GetContainer().Width() + sect.cbrc().cmjk());
        }
        else
        {
            lineNumber.SetLeft(-sect.cbrc().cmjk() - lineNumber.Width() - page.Left());
        }
        lineNumber.efms(page.dhfj() - lineNumber.GetLeftMargin() + lineNumber.GetRightMargin());
        // The line number is queued rather than drawn, so it goes through the same three-pass
        // flush as the page's text runs.
        AddElement(new FieldHandler(lineNumber));
    }
    /// <summary>
    /// Adds the specified run to the list of runs for delayed rendering.
    /// Any run to render in correct order must be added to this list.
    /// </summary>
    internal void AddElement(FieldRun run)
    {
        // Valid only between BeginPage and EndPage, since pendingRuns is null outside that span.
        pendingRuns.Add(run);
    }
    /// <summary>
    /// Renders all runs currently stored in the list for delayed rendering.
    /// </summary>
    internal void FlushElements()
    {
        // The early return lets every direct render method call this unconditionally.
        if (pendingRuns == null || pendingRuns.Count == 0)
        {
            return;
        }
        // Backgrounds of all runs first.
        pageRenderer.aupd(); 
        foreach (FieldRun item in pendingRuns)
        {
           // applyShading is false here, so RenderRunBackground pushes no shading. The foreground
           // pass below pushes and pops its own.
           RenderRunBackground(item, false);
        }
        pageRenderer.Invalidate();
        // Text grouped by hyperlinks.
        RenderRunsWithHyperlinks();
        // Decorations on top of the text.
        pageRenderer.aupd(); 
        foreach (FieldRun item in pendingRuns)
        {
            // With applyShading true, each call pushes the run's shading and pops it again at the
            // end of RenderRunForeground.
            RenderRunForeground(item, true);
        }
        pageRenderer.Invalidate();
        // Clear keeps the same list object for the next batch on this page.
        pendingRuns.Clear();
    }
    /// <summary>
    /// Renders the pending runs, grouping consecutive runs with the same hyperlink.
    /// </summary>
    private void RenderRunsWithHyperlinks()
    {
        // text holds the previous run's URL. C# string != compares values, so consecutive runs
        // with equal URLs share one group.
        string text = null;
        ShapeGroup group = null;
        foreach (FieldRun item in pendingRuns)
        {
            // Example with URLs A, A, null, B: a group opens for A and grows over the second run,
            // closes at the null run, then a new group opens for B and closes after the loop.
            if (item.GetUrl() != null)
            {
                if (item.GetUrl() != text)
                {                       
                    // A different non-null URL closes the current group inside BeginHyperlinkGroup
                    // before opening the new one.
                    group = BeginHyperlinkGroup(item, group);
                }
                else
                {
                    ExtendHyperlinkGroup(item, group);
                }
            }
            else
            {
                EndHyperlinkGroup(group);
                group = null;
            }
            // The run is drawn after its group is opened or extended, so its shapes land inside
            // the group container.
            RenderRun(item);
            text = item.GetUrl();
        }
        // Closes the group still open after the last run. EndHyperlinkGroup does nothing for null.
        EndHyperlinkGroup(group);
    }
    /// <summary>
    /// Starts a hyperlink group and requires <see cref="EndHyperlinkGroup"/> to complete it.
    /// </summary>
    private ShapeGroup BeginHyperlinkGroup(FieldRun run, ShapeGroup previousGroup)
    {
        EndHyperlinkGroup(previousGroup);
        // While a group is open, CreateHyperlink returns null, so shapes in the group carry no
        // link of their own; only the group does.
        hyperlinksEnabled = false;
        ShapeGroup group = new ShapeGroup(null);
        // The link area starts as the first run's rectangle converted through surface.etyf and is
        // widened by ExtendHyperlinkGroup.
        HyperlinkData name = new HyperlinkData(surface.etyf(run.GetRectangle()), run.GetUrl(), run.GetBookmark(), run.GetTarget());
        group.bcgl(name);
        pageRenderer.auoy(name);
        // Pushes the group as the current container on the surface. EndHyperlinkGroup pops it with
        // surface.etyf().
        surface.etyf((DrawingBuilder)group);
        return group;
    }
    /// <summary>
    /// Completes a hyperlink group.
    /// </summary>
    private void EndHyperlinkGroup(ShapeGroup group)
    {
        // Null is accepted so callers can close a group without checking whether one is open.
        if (group != null)
        {
            pageRenderer.aupa();
            surface.etyf();
            pageRenderer.aupb();
            hyperlinksEnabled = true;
        }
    }
    /// <summary>
    /// Extends the hyperlink group area by the specified run.
    /// </summary>
    private void ExtendHyperlinkGroup(FieldRun run, ShapeGroup group)
    {
        // Example: an area of (0,0,10,5) and a run at (10,0,8,5) give the union (0,0,18,5).
        group.bcgl().bhqe(RectangleF.Union(group.bcgl().bhqd(), surface.etyf(run.GetRectangle())));
    }

    /// <summary>
    /// Wraps each run in a shading push (etyf) and pop (etyg). It picks one of three paths: the tab
    /// path, the special-character path or plain text.
    /// </summary>
    private void RenderRun(FieldRun run)
    {
        NotifyRun(run);
        surface.etyf(run.GetFont().Shading);
        // Runs with this format id take the tab path and must be ShapeHandler instances, or the
        // cast throws.
        if (run.GetFormatId() == 12803)
        {
            RenderTab((ShapeHandler)run);
        }
        else if (CharWidths.awqi(run.GetFormatId()) && surface.etyi().djmu())
        {
            RenderSpecialCharacter(run);
        }
        else
        {
            RenderRunText(run);
        }
        surface.etyg();
    }
    private void NotifyRun(FieldRun run)
    {
        pageRenderer.auoy(run);
    }
    /// <summary>
    /// Maps the listed format ids to jkm symbols drawn centered in the run. Any other id falls back
    /// to normal text rendering.
    /// </summary>
    private void RenderSpecialCharacter(FieldRun run)
    {
        switch (run.GetFormatId())
        {
            case 10754:
                DrawCenteredSymbol(run, jkm.cgtp, run.GetFontInfo());
                break;
            case 9747:
            case 10768:
            case 10769:
            case 10770:
                DrawCenteredSymbol(run, jkm.cgtq, run.GetFontInfo());
                break;
            case 10782:
                DrawCenteredSymbol(run, jkm.cgtr, run.GetFontInfo());
                break;
            case 10783:
                DrawCenteredSymbol(run, jkm.cgts, run.GetFontInfo());
                break;
            default:
                RenderRunText(run);
                break;
        }
    }

    /// <summary>
    /// Renders a horizontal rule.
    /// </summary>
    internal void DrawHorizontalRule(BookmarkHandler2 rule)
    {
        // Queued runs are flushed first so they are drawn before the rule.
        FlushElements();
        RectangleF rectangleF = rule.GetBounds();
        // The line sits at 58% of the bounds' height below the top: a top of 100 and a height of
        // 20 give y = 111.6.
        float num = rectangleF.Top + rectangleF.Height * 0.58f;
        PointF pointF = surface.etyh(new PointF(rectangleF.X, num));
        PointF pointF2 = surface.etyh(new PointF(rectangleF.Right, num));
        DrawingShape line = DrawingShape.dbyc(pointF, pointF2);
        ColorValue2 color = surface.etyf(rule.GetFont().ffpx(), rule.GetRunNode().Document().dsab());
        ColorValue2 fillColor = GetFillColor(rule, color);
        // The pen is 0.72 wide and uses the fill color from GetFillColor. For an outline font
        // without shadow, that color is ColorValue2.Auto.
        line.dbyc(new NodeWriter2(fillColor, 0.72f));
        surface.etyf((Drawable)line);
        // The rule's underline is processed and flushed at once instead of waiting for EndPage.
        underlineTracker.ProcessRun(rule);
        underlineTracker.FlushUnderline();
    }
    /// <summary>
    /// Renders a tab with its symbol and leader.
    /// </summary>
    private void RenderTab(ShapeHandler tab)
    {
        // The tab marker is drawn only when the page renderer reports IsVisible().
        if (pageRenderer.IsVisible())
        {
            RenderTabMarker(tab);
        }
        // With the djmw option, a symbol is drawn centered in the tab in a 12-point font. Which of
        // two strings is used depends on the line's bnap() test.
        if (surface.etyi().djmw())
        {
            FontResolver2 resolver = GetFontResolver();
            FontBase font = resolver.CreateLayout(StringTable2.Lookup(-2076780263), 12f, FontStyle.Regular);
            string text = tab.GetRunNode().GetLine().bnap() ? StringTable2.Lookup(-2076780282) : StringTable2.Lookup(-2076780273);
            DrawCenteredSymbol(tab, text, font);
        }
        // The leader is attempted for every tab. RenderTabLeader itself returns when the tab has
        // no leader character.
        RenderTabLeader(tab);
    }
    /// <summary>
    /// Renders specified field character.
    /// </summary>
    internal void RenderAnnotation(ElementHandler mark)
    {
        bool hidden = false;
        // When cqha() holds, the visibility and hidden checks are skipped and the mark is always
        // drawn with hidden false.
        if (!mark.cqha())
        {
            if (pageRenderer.IsVisible())
            {
                qwy fieldMark = mark.cqgz();
                // Only these five mark kinds get a marker, after a flush and a NotifyRun so the
                // marker follows the queued runs.
                if (fieldMark == qwy.qhdi || fieldMark == qwy.qhdj || fieldMark == qwy.qhdm || fieldMark == qwy.qhdn || fieldMark == qwy.qhdl)
                {
                    FlushElements();
                    NotifyRun(mark);
                    RenderTabMarker(mark);
                }
            }
            hidden = (mark.GetRunNode().IsCollapsed() || !surface.etyi().djmv());
            // Hidden marks are skipped, except in textbox stories, where they are still drawn with
            // the hidden flag passed on.
            if (!(mark.GetStoryType() == StoryType.Textbox) && hidden)
            {
                return;
            }
        }
        FlushElements();
        // Shading is pushed around the switch and popped after it. The throwing default case
        // leaves it pushed.
        surface.etyf(mark.GetFont().Shading);
        qwy fieldMark2 = mark.cqgz();
        switch (fieldMark2)
        {
            case qwy.qhdi:
                {
                    // The check box is drawn as checked when the document's dsbd() value is
                    // nonzero.
                    bool isChecked = ((ParagraphSectionState)mark.GetSource()).Document().dsbd() != 0;
                    RenderCheckBoxSymbol(mark, isChecked, hidden);
                    break;
                }
            case qwy.qhdj:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780227), hidden);
                break;
            case qwy.qhdk:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780198), hidden);
                break;
            case qwy.qhdm:
            case qwy.qhdl:
                RenderFieldSymbol(mark, StringTable2.Lookup(-2076780219), hidden);
                break;
            case qwy.qhdn:
                RenderFieldSymbol(mark, StringTable2.Lookup(-2076780163), hidden);
                break;
            case qwy.qhdo:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780171), hidden);
                break;
            case qwy.qhdq:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780157), hidden);
                break;
            case qwy.qhdp:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780116), hidden);
                break;
            case qwy.qhdr:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780039), hidden);
                break;
            case qwy.qhds:
                RenderSmallSymbol(mark, StringTable2.Lookup(-2076780521), hidden);
                break;
            default:
                // Any mark kind not listed here throws InvalidOperationException.
                throw new InvalidOperationException(StringTable2.Lookup(-2076780498));
        }
        surface.etyg();
    }
    /// <summary>
    /// Returns the last text shape that the specified builder contains.
    /// </summary>
    private static ShapeNode2 FindLastTextShape(DrawingBuilder builder)
    {
        // An empty builder gives null. Example: a builder holding [A, [B, S]] with S a ShapeNode2
        // returns S through the recursive call.
        if (builder.ahss() == 0)
        {
            return null;
        }
        ShapeNode2 shape = builder[builder.ahss() - 1] as ShapeNode2;
        if (shape != null)
        {
            return shape;
        }
        DrawingBuilder inner = builder[builder.ahss() - 1] as DrawingBuilder;
        if (inner != null)
        {
            return FindLastTextShape(inner);
        }
        // A last item that is neither a text shape nor a builder gives null, even if an earlier
        // item is a text shape.
        return null;
    }
    /// <summary>
    /// Renders an image anchor.
    /// </summary>
    internal void RenderImage(RunHandler image)
    {
        FlushElements();
        // Nothing is drawn unless ejjt accepts the surface options.
        if (image.ejjt(surface.etyi()))
        {
            TextAnchor2 anchor = new TextAnchor2(surface.etyh(image.GetPosition()), image.ejjt());
            // The page renderer supplies the container. The anchor is drawn inside it between the
            // push at etyf(container) and the pop at etyf().
            DrawingBuilder container = pageRenderer.auoy(anchor);
            surface.etyf(container);
            surface.etyf((Drawable)anchor);
            surface.etyf();
        }
    }
    /// <summary>
    /// Renders form field.
    /// </summary>
    internal void RenderFormField(FormFieldBase field)
    {
        // The highlight is drawn first, so it lies under the control.
        RenderHighlight(field);
        LayoutNode2 line = field.GetRunNode().GetLine();
        string text = field.GetDefault();
        LayoutNode2 firstLine = line.dhes();
        // The offset is taken between this line and the first line from dhes(), plus efiy(). Both
        // offsets are converted with dpqx and added to the field's bottom-left corner.
        int num = line.Top() - firstLine.Top();
        num += line.efiy();
        int num2 = line.Left() - firstLine.Left();
        PointF point = new PointF(field.GetX() + UnitConverter.dpqx(num2), field.GetY() + field.GetHeight() + UnitConverter.dpqx(num));
        // Shading is pushed only while the text color is resolved, then popped.
        surface.etyf(field.GetFont().Shading);
        ColorValue2 textColor = surface.etyf(((LayoutEntity)field.GetSource()).Document().dsaa());
        surface.etyg();
        ColorValue2 highlightColor = field.GetFont().ffqb();
        ControlKind kind = field.Context;
        BookmarkNode control;
        switch (kind)
        {
            case ControlKind.CheckBox:
                {
                    float height = field.Size.Height;
                    // The check box is a square with the field's height as its side, ending at
                    // point.Y; its origin is passed as the field's own X and Y.
                    Hyperlink2 checkBox = new Hyperlink2(new RectangleF(point.X, point.Y - height, height, height), text, textColor, highlightColor, new PointF(field.GetX(), field.GetY()));
                    checkBox.alve(field.IsLocked());
                    control = checkBox;
                    break;
                }
            case ControlKind.DropDown:
                {
                    int selectedIndex = field.Length;
                    List<string> list = field.GetItems();
                    // An empty item list gets one item added to it. This mutates the list returned
                    // by GetItems.
                    if (list.Count <= 0)
                    {
                        list.Add(StringTable2.Lookup(-2076895500));
                    }
                    // An out-of-range selection falls back to the first item: with 3 items and
                    // Length 5, index 0 is used.
                    if (selectedIndex < 0 || selectedIndex >= list.Count)
                    {
                        selectedIndex = 0;
                    }

                    control = new PlacedTextLine(new RectangleF(point, Size.Empty), text, list, selectedIndex, textColor, highlightColor, field.GetFontInfo(), new PointF(field.GetX(), field.GetY()), IsCustomFormatted(field.GetRunNode()));
                    break;
                }
            case ControlKind.TextInput:
                {
                        SizeF size = field.Size;
                        RectangleF rect = new RectangleF(new PointF(point.X, point.Y - size.Height), size);
                        // A valid value gives a PositionedTextNode. Otherwise a Caption2 is built
                        // with an input checker chosen by the field type.
                        if (StringHelper.IsValid(field.GetValue()))
                        {
                            control = new PositionedTextNode(text, rect, field.GetValue(), field.Label, textColor, field.GetLength());
                        }
                        else
                        {
                            control = new Caption2(text, rect, field.GetFontInfo(), size.Height, field.Indent, field.Label, textColor, field.GetLength(), CreateInputChecker(field));
                        }

                        break;
                }
            default:
                // Control kinds other than these three throw InvalidOperationException.
                throw new InvalidOperationException(StringTable2.Lookup(-2076780466));
        }
        // erfg is called twice with different arguments: once with the enabled state and once with
        // the help text.
        control.erfg(field.IsEnabled());
        control.erfg(field.GetHelpText());
        pageRenderer.auoy(control);
        surface.etyf((Drawable)control);
    }

    private static IOptionsBase CreateInputChecker(FormFieldBase field)
    {
        // Number fields get wsv and Date fields get tgv. Every other type gets DefaultLoadOptions.
        switch (field.GetFieldType2())
        {
            case TextFormFieldType.Number:
                return new wsv(field.GetName());
            case TextFormFieldType.Date:
                return new tgv(field.GetName());
        }
        return new DefaultLoadOptions();
    }
    /// <summary>
    /// Renders ActiveX checkbox.
    /// </summary>
    internal void RenderOleObject(FlaggedNode checkBox)
    {
        FlushElements();
        NotifyRun(checkBox);
        // Background is drawn with applyShading true. That shading push stays open until
        // RenderRunForeground(checkBox, false) pops it with its unconditional surface.etyg().
        RenderRunBackground(checkBox, true);
        // The check box is square: its height is taken from the run's width.
        float height = checkBox.GetWidth();
        // The top is the converted sum of BottomOffset and the right margin, minus the height.
        PointF location = surface.etyh(new PointF(checkBox.GetX(), UnitConverter.dpqx(checkBox.GetRunNode().BottomOffset + checkBox.GetRunNode().GetRightMargin()) - height));
        surface.etyf(checkBox.GetFont().Shading);
        ColorValue2 color = surface.etyf(((muz)checkBox.GetSource()).clfd().dsaa());
        surface.etyg();
        // The check box group is built from the size, location, flag state and color, and drawn
        // between the background and foreground passes.
        ShapeGroup group = erv.bdgi(height, location, checkBox.IsFlagSet(), color);
        surface.etyf((Drawable)group);
        RenderRunForeground(checkBox, false);
    }

    /// <summary>
    /// Renders the text of the specified run.
    /// </summary>
    private void RenderRunText(FieldRun run)
    {
        TransformMatrix transform = null;
        ZenbeMex.Font font = run.GetFont();
        ColorValue2 color = surface.etyf(run.GetFont().ffpx(), run.GetRunNode().Document().dsab());
        ColorValue2 fillColor = GetFillColor(run, color);
        ColorValue2 outlineColor = GetOutlineColor(run, color);
        PointF src_point = surface.etyh(run.GetPosition());
        // Emboss shifts the text by -0.8 on both axes and engrave by +0.8; emboss wins if both are
        // set. RenderEmbossText then draws its two layers at ±0.8 around this point.
        float val = font.Emboss ? -0.8f : (font.Engrave ? 0.8f : 0f);
        src_point = new PointF(src_point.X + val, src_point.Y + val);
        // Clamping to at least 1 keeps the divisions below from dividing by zero.
        int num = ClampScaling(font.Scaling);
        if (num != 100)
        {
            transform = new TransformMatrix();
            float num2 = (float)num / 100.0f;
            // Read as translate, scale, translate, the three prepended steps keep x = src_point.X
            // fixed. With scaling 50 and X 100, a point at 120 maps to 120×0.5 + 100 - 50 = 110.
            transform.elfp(-src_point.X * num2, 0f, MatrixOrder.Prepend);
            transform.elfq(num2, 1f, MatrixOrder.Prepend);
            transform.elfp(src_point.X / num2, 0f, MatrixOrder.Prepend);
        }
        // Runs that report visible under the djmu option are drawn child by child; others are
        // drawn as one text run.
        if (run.IsVisible(surface.etyi().djmu()))
        {
            RenderChildRuns(run, src_point, transform, fillColor, outlineColor);
        }
        else
        {
            RenderTextRun(run, src_point, transform, fillColor, outlineColor);
        }
    }
    /// <summary>
    /// Returns the scaling, at least 1.
    /// </summary>
    private static int ClampScaling(int scaling)
    {
        return Math.Max(1, scaling);
    }
    /// <summary>
    /// Renders the child runs of the specified run.
    /// </summary>
    private void RenderChildRuns(FieldRun run, PointF point, TransformMatrix transform, ColorValue2 fillColor, ColorValue2 outlineColor)
    {
        float x2 = point.X;
        PointF position = run.GetPosition();
        // num carries the emboss shift and the surface transform, so each child keeps its own x
        // plus the same shift and uses the parent's y.
        float num = x2 - position.X;
        List<FieldRun> list = run.GetChildRuns();
        if (reversedOrder && run.AllowsBreak)
        {
            // GetChildRuns' list is reversed in place. PrepareText reverses text only in the
            // opposite case, so a breakable run is reversed in exactly one place.
            list.Reverse();
        }
        foreach (FieldRun item in list)
        {
            position = item.GetPosition();
            float num2 = position.X + num;
            PointF src_point = new PointF(num2, point.Y);
            RenderTextRun(item, src_point, transform, fillColor, outlineColor);
        }
    }
    /// <summary>
    /// Returns true if the clusters are the same as the string.
    /// </summary>
    private static bool ClustersMatchText(Cluster[] clusters, string text)
    {
        // The length is rebuilt in UTF-16 units: each cluster adds its codepoint count plus one
        // when its first codepoint is 65536 or above. Example: "a😀" has length 3, and the clusters
        // [a] and [😀] sum to 1 + 2 = 3, so it matches.
        int num = text.Length;
        int num2 = 0;
        Cluster[] array = clusters;
        foreach (Cluster cluster in array)
        {
            num2 += cluster.CodepointsLength;
            if (cluster.Codepoints[0] >= 65536)
            {
                num2++;
            }
            // Returns false as soon as the running count passes the text length.
            if (num < num2)
            {
                return false;
            }
        }
        return num == num2;
    }

   
    /// <summary>
    /// Renders the text of one run with its effects.
    /// </summary>
    private void RenderTextRun(FieldRun run, PointF point, TransformMatrix transform, ColorValue2 fillColor, ColorValue2 outlineColor)
    {
        // Runs whose CanAppend is false produce no shapes at all.
        if (!run.CanAppend)
        {
            return;
        }
        Cluster[] clusters = null;
        string text = null;
        PrepareText(run, out clusters, out text);
        // Effects are drawn before the main text, so they lie beneath it.
        RenderTextEffects(run, point, text, transform, clusters);
        ShapeNode2 shape = DrawText(run, fillColor, outlineColor, point, 0f, text, transform, run.GetRunNode().clco(), clusters);
        // DrawText gives null when scale info wrapped the shape and no text shape could be found
        // in the result.
        if (shape == null)
        {
            return;
        }
        // Gets a null hyperlink while a hyperlink group is open.
        shape.ebpl(CreateHyperlink(run));
        FloatPair pair = BorderBuilder.cpfs(run.GetRunNode(), shape.ebpy(), shape.ebpu().Width);
        // The clip rectangle is applied only when the width from BorderBuilder.cpfs is positive.
        if (pair.GetVerticalCopy() > 0f)
        {
            shape.bcgk(PathData.aegy(new RectangleF(pair.GetHorizontalCopy(), shape.ebpv(), pair.GetVerticalCopy(), shape.ebpu().Height)));
        }
        if (run.IsHidden())
        {
            shape.ebqd();
        }
    }

    private void PrepareText(FieldRun run, out Cluster[] clusters, out string text)
    {
        clusters = null;
        text = run.GetDisplayText();
        // reverse is the opposite of the RenderChildRuns condition. Breakable runs have their
        // child list reversed when reversedOrder is set, and their clusters and text reversed when
        // it is not.
        bool reverse = !reversedOrder && run.AllowsBreak;            
        // Clusters are built only with the djoi option, line alignment and no prohibited edit
        // character in the text; otherwise clusters stay null.
        if (surface.etyi().djoi() && run.GetRunNode().HasLineAlignment && !ContainsProhibitEditChar(text))
        {
            TextShaper shaper = run.GetRunNode().GetLayoutOptions();
            // Cached clusters are cleared so GetClusters recomputes them for this run.
            shaper.ClearClusters(run.GetRunNode());
            clusters = shaper.GetClusters(run.GetRunNode());
            LayoutNode2 line = run.GetRunNode().GetLine();
            if (line.dhgy() != null && line.dhgy().TryGetValue(run.GetRunNode(), out var value))
            {
                clusters = InsertSegmentSpacing(run.GetRunNode().Document().dsbg(), value, clusters);
            }
            // When the clusters no longer span the text, for example after spacing was inserted,
            // the text is rebuilt from the clusters so both agree.
            if (!ClustersMatchText(clusters, text))
            {
                text = Cluster.GetString(clusters);
            }
            if (clusters.Length > 1 && reverse)
            {
                // The reversal works on a copy, so the array the shaper returned keeps its order.
                Cluster[] destinationArray = new Cluster[clusters.Length];
                Array.Copy(clusters, destinationArray, clusters.Length);
                Array.Reverse(destinationArray);
                clusters = destinationArray;
            }
        }
        // Replacement happens after the clusters are built, so the cluster check above still sees
        // the original character.
        text = ReplaceProhibitEditChars(text);
        if (text.Length > 1 && reverse)
        {
            // Single-character text is left as is. Longer text goes through StringHelper.brqj
            // under the same flag that reversed the clusters.
            text = StringHelper.brqj(text);
        }
        if (run.GetRunNode().IsFloating)
        {
            // For floating runs, clusters are built from the text when none exist, and their
            // codepoints are remapped for the font named by cfvv(). The built array is kept only
            // if something was actually remapped.
            Cluster[] array = clusters ?? run.GetRunNode().Document().dsbg().cfvq(text, 0f);                
            if (RemapCodepoints(array, run.GetRunNode().Document().dsbg().cfvv()) && clusters == null)
            {
                clusters = array;
            }
        }
    }
    /// <summary>
    /// Returns the input array when the segments add no length. Segment keys must ascend and stay
    /// within the array so each copy has a non-negative count.
    /// </summary>
    private static Cluster[] InsertSegmentSpacing(FontBase font, IList<SegmentInfo> segments, Cluster[] clusters)
    {
        int num = 0;
        foreach (SegmentInfo item in segments)
        {
            num += item.GetLength();
        }
        if (num == 0)
        {
            return clusters;
        }
        Cluster[] array = new Cluster[clusters.Length + num];
        int num2 = 0;
        int num3 = 0;
        foreach (SegmentInfo item2 in segments)
        {
            // Copies clusters up to and including the key. Example: 5 clusters and one segment
            // with key 1, length 2 and offset 500: copy 2, insert 2, then copy the remaining 3,
            // for 7 in all.
            int num4 = item2.GetKey() - num2 + 1;
            Array.Copy(clusters, num2, array, num3, num4);
            num3 += num4;
            num2 = item2.GetKey() + 1;
            for (int i = 0; i < item2.GetLength(); i++)
            {
                float num5 = 0f;
                // Only the second inserted cluster, or the only one, gets the offset, as
                // offset/1000 negated: 500 gives -0.5.
                if (i == 1 || item2.GetLength() == 1)
                {
                    if (item2.GetOffset() > 0)
                    {
                        num5 = (float)item2.GetOffset() / 1000f;
                    }
                }
                array[num3++] = font.cfvq(1600, (0f - num5));
            }
        }
        if (num2 < clusters.Length)
        {
            Array.Copy(clusters, num2, array, num3, clusters.Length - num2);
        }
        return array;
    }
    /// <summary>
    /// Changes cluster codepoints in place. A zero from xkn.fald means no mapping for that
    /// codepoint, and the result says whether any were changed.
    /// </summary>
    private static bool RemapCodepoints(Cluster[] clusters, string fontName)
    {
        bool result = false;
        Cluster[] array = clusters;
        foreach (Cluster cluster in array)
        {
            for (int i = 0; i < cluster.Codepoints.Length; i++)
            {
                int num = xkn.fald(cluster.Codepoints[i], fontName);
                if (num != 0)
                {
                    cluster.Codepoints[i] = num;
                    result = true;
                }
            }
        }
        return result;
    } 
    /// <summary>
    /// Renders the marker symbol for the given run.
    /// </summary>
    private void RenderTabMarker(FieldRun run)
    {
        // The marker string is drawn at the run position in the run's font, with the color from
        // FillSource2.efxv().
        ShapeNode2 marker = new ShapeNode2(run.GetFontInfo(), FillSource2.efxv(), surface.etyh(run.GetPosition()), StringTable2.Lookup(-2076895500), 0f);
        surface.etyf((Drawable)marker);
    }

    /// <summary>
    /// No outline: the given color. Outline with shadow: the paragraph color, or dibu when its
    /// dicj() test holds. Outline without shadow: ColorValue2.Auto.
    /// </summary>
    private static ColorValue2 GetFillColor(FieldRun run, ColorValue2 color)
    {
        ZenbeMex.Font font = run.GetFont();
        ColorValue2 result = ColorValue2.Auto;
        if (font.Outline)
        {
            if (font.Shadow)
            {
                result = GetParagraphColor(run);
                if (result.dicj())
                {
                    result = ColorValue2.dibu;
                }
            }
        }
        else
        {
            result = color;
        }
        return result;
    }

    /// <summary>
    /// Outline fonts are stroked in the run color. Other fonts get Auto as outline color.
    /// </summary>
    private static ColorValue2 GetOutlineColor(FieldRun run, ColorValue2 color)
    {
        if (!run.GetFont().Outline)
        {
            return ColorValue2.Auto;
        }
        return color;
    }

    /// <summary>
    /// Renders the shadow of the text. 
    /// </summary>
    private void RenderShadowText(FieldRun run, PointF point, string text, TransformMatrix transform, Cluster[] clusters)
    {
        ColorValue2 pen = GetShadowColor(run);
        // The shadow offset grows with font size: size 24 gives 24 × 0.042 = 1.008 on both axes.
        // The same color is used for fill and outline, and no scale info is applied.
        float num = GetShadowOffset(run.GetFontInfo().cfvw());
        DrawText(run, pen, pen, point, num, text, transform, null, clusters);
    }
    /// <summary>
    /// Renders emboss or engrave effect text. 
    /// </summary>
    private void RenderEmbossText(FieldRun run, PointF point, string text, TransformMatrix transform, Cluster[] clusters)
    {
        ColorValue2 baseColor = GetParagraphColor(run);
        if (baseColor.dicj())
        {
            baseColor = ColorValue2.dibu;
        }
        // One layer is darkened and the other luminance-adjusted. Engrave swaps them, so the
        // darker layer moves from the +0.8 offset to the -0.8 offset.
        ColorValue2 pen = Darken(baseColor);
        ColorValue2 pen2 = AdjustLuminance(baseColor);
        if (run.GetFont().Engrave)
        {
            ColorValue2 swap = pen2;
            pen2 = pen;
            pen = swap;
        }
        DrawText(run, pen, GetOutlineColor(run, pen), point, 0.8f, text, transform, null, clusters);
        DrawText(run, pen2, GetOutlineColor(run, pen2), point, -0.8f, text, transform, null, clusters);
    }
    private bool ContainsProhibitEditChar(string text)
    {
        // Only matters when the djmu option is on. It then keeps such text out of cluster shaping
        // in PrepareText.
        return surface.etyi().djmu() && text.Contains(ControlChar.fcqn);
    }
    private ShapeNode2 DrawText(FieldRun run, ColorValue2 fillColor, ColorValue2 outlineColor, PointF point, float offset, string text, TransformMatrix transform, ScaleInfo scale, Cluster[] clusters)
    {
        // Subscript and superscript runs use ffqf(true) as height instead of the run's own height.
        float height = run.GetFont().Subscript || run.GetFont().Superscript ? run.GetFont().ffqf(true) : run.GetHeight();
        ShapeNode2 shape = new ShapeNode2(run.GetFontInfo(), fillColor, outlineColor, new PointF(point.X + offset, point.Y + offset), text, new SizeF(run.GetRunWidth(), height), (float)run.GetBaseline(), IsCustomFormatted(run.GetRunNode()), clusters);
        if (transform != null)
        {
            shape.bcgj(transform);
            shape.bcgj().elfq();
        }
        Drawable drawable = shape;
        if (scale != null)
        {
            // When esrd() holds, the scale info gets the width of the matching runs before this
            // one and the width of the whole matching chain. Otherwise it gets NaN for both.
            float xLocation = scale.esrd() ? GetPrecedingWidth(run.GetRunNode()) : float.NaN;
            float yLocation = scale.esrd() ? GetTotalWidth(run.GetRunNode()) : float.NaN;
            drawable = scale.esra(shape, xLocation, yLocation);
            // The returned shape is the drawable itself, or the last text shape inside the builder
            // that esra produced.
            shape = (drawable as ShapeNode2) ?? FindLastTextShape((DrawingBuilder)drawable);
        }
        surface.etyf(drawable);
        return shape;
    }

    /// <summary>
    /// Sums ContentWidth along the chain of earlier matching runs and converts it with dpqx.
    /// Example: earlier widths 100 and 200 give 300 before conversion.
    /// </summary>
    private static float GetPrecedingWidth(LayoutEntity entity)
    {
        int num = 0;
        for (LayoutEntity previous = FindPreviousMatchingRun(entity); previous != null; previous = FindPreviousMatchingRun(previous))
        {
            num += previous.ContentWidth;
        }
        return UnitConverter.dpqx(num);
    }

    /// <summary>
    /// Adds this run's width to those before and after it. With 100 and 200 before, 50 itself and
    /// 30 after, the total is 380 before conversion.
    /// </summary>
    private static float GetTotalWidth(LayoutEntity entity)
    {
        int num = entity.ContentWidth;
        for (LayoutEntity previous = FindPreviousMatchingRun(entity); previous != null; previous = FindPreviousMatchingRun(previous))
        {
            num += previous.ContentWidth;
        }
        for (LayoutEntity next = FindNextMatchingRun(entity); next != null; next = FindNextMatchingRun(next))
        {
            num += next.ContentWidth;
        }
        return UnitConverter.dpqx(num);
    }

    private static LayoutEntity FindPreviousMatchingRun(LayoutEntity entity)
    {
        // Walks down the GetLastChild chain to the first entity whose kind passes CharWidths.awqh.
        // A match with a different document (drzn false) ends the chain with null.
        for (LayoutEntity candidate = entity.GetLastChild(); candidate != null; candidate = candidate.GetLastChild())
        {
            if (CharWidths.awqh(candidate.EntityKind))
            {
                if (!candidate.Document().drzn(entity.Document()))
                {
                    return null;
                }
                return candidate;
            }
        }
        return null;
    }

    private static LayoutEntity FindNextMatchingRun(LayoutEntity entity)
    {
        // Mirrors FindPreviousMatchingRun, walking the GetFirstChild chain instead.
        for (LayoutEntity candidate = entity.GetFirstChild(); candidate != null; candidate = candidate.GetFirstChild())
        {
            if (CharWidths.awqh(candidate.EntityKind))
            {
                if (!candidate.Document().drzn(entity.Document()))
                {
                    return null;
                }
                return candidate;
            }
        }
        return null;
    }

    internal static ColorValue2 Darken(ColorValue2 color)
    {
        // Each color channel is scaled by 0.6 and truncated, while dicf() passes through
        // unchanged: (200, 100, 50) becomes (120, 60, 30).
        return ColorValue2.dicc(color.dicf(), (int)((float)color.GetRed() * 0.6f), (int)((float)color.GetGreen() * 0.6f), (int)((float)color.GetBlue() * 0.6f));
    }

    internal static ColorValue2 AdjustLuminance(ColorValue2 color)
    {
        ColorValue2 result = ColorValue2.dhwv;
        // Grays and colors whose dicj() test holds give dhwv. Other colors have the dckx() value
        // scaled by 0.8 when above 0.5, else by 1.2: 0.6 gives 0.48 and 0.4 gives 0.48.
        if (!color.dicj() && (color.GetRed() != color.GetGreen() || color.GetGreen() != color.GetBlue()))
        {
            DateTimeSplitter hsl = new DateTimeSplitter(color);
            float num = (hsl.dckx() > 0.5) ? 0.8f : 1.2f;
            hsl.dckv(hsl.dckx() * num);
            result = hsl.dckt();
        }
        return result;
    }

    internal static ColorValue2 GetParagraphColor(FieldRun run)
    {
        // Runs whose span parent is not a ParagraphBox get ColorValue2.Auto.
        if (run.GetSource().GetSpanParent() is ParagraphBox paragraph)
        {
            return paragraph.GetFormat().ddef().awhh();
        }
        return ColorValue2.Auto;
    }

    internal static ColorValue2 GetShadowColor(FieldRun run)
    {
        ColorValue2 color = GetParagraphColor(run);
        if (!color.dicj())
        {
            // A paragraph color equal to the font color gives dhwv. Any channel below 56 gives
            // dibu: (40, 200, 200) gives dibu. Otherwise opaque (192, 192, 192) is used.
            if (color.dick() == run.GetFont().Color.ToArgb())
            {
                return ColorValue2.dhwv;
            }
            if (color.GetRed() < 56 || color.GetGreen() < 56 || color.GetBlue() < 56)
            {
                return ColorValue2.dibu;
            }
        }
        return ColorValue2.dicc(255, 192, 192, 192);
    }

    internal static float GetShadowOffset(float size)
    {
        return size * 0.042f;
    }
    private string ReplaceProhibitEditChars(string text)
    {
        // Text is unchanged unless the djmu option is on.
        if (!surface.etyi().djmu())
        {
            return text;
        }
        // A string made only of the control character is replaced by jkm.cgtp without a Replace
        // call.
        if (text.Equals(ControlChar.fcqn, StringComparison.Ordinal))
        {
            return jkm.cgtp;
        }
        return text.Replace(ControlChar.fcqn, jkm.cgtp);
    }
    /// <summary>
    /// Renders a symbol centered in the run.
    /// </summary>
    private void DrawCenteredSymbol(FieldRun run, string symbol, FontBase font)
    {
        SizeF sizeF = font.cfvr(symbol);
        // The symbol is centered across the run width: a run 20 wide and a symbol 8 wide put it 6
        // past the run's X. The baseline is 0.
        PointF point = new PointF(run.GetPosition().X + (float)(run.GetRunWidth() - sizeF.Width) / 2.0f, run.GetPosition().Y);
        ShapeNode2 shape = new ShapeNode2(font, ColorValue2.dhwv, ColorValue2.Auto, surface.etyh(point), symbol, sizeF, 0f);
        shape.ebpl(CreateHyperlink(run));
        surface.etyf((Drawable)shape);
    }
    private HyperlinkData CreateHyperlink(FieldRun run)
    {
        // Gives null with no URL, and inside an open hyperlink group, where the group holds the
        // link.
        if (run.GetUrl() == null || !hyperlinksEnabled)
        {
            return null;
        }
        return new HyperlinkData(surface.etyf(run.GetRectangle()), run.GetUrl(), run.GetBookmark(), run.GetTarget());
    }
    /// <summary>
    /// Renders a field symbol in the run's font or a symbol font.
    /// </summary>
    private void RenderFieldSymbol(FieldRun run, string symbol, bool hidden)
    {
        FontBase font;
        // When ShouldKeepFontName holds, the symbol uses a font from the string table with the
        // run's size and ffpw() style; otherwise it uses the run's own font.
        if (FontUtilities.ShouldKeepFontName(run.GetFont().Name))
        {
            font = GetFontResolver().CreateLayout(StringTable2.Lookup(-2076888577), (float)run.GetFont().Size, run.GetFont().ffpw());
        }
        else
        {
            font = run.GetFontInfo();
        }
        if (!hidden)
        {
            // Emboss, engrave and shadow layers are drawn only for marks that are not hidden.
            RenderTextEffects(run, surface.etyh(run.GetPosition()), symbol, null, null);
        }
        ColorValue2 color = surface.etyf(run.GetFont().ffpx());
        ColorValue2 outlineColor = GetOutlineColor(run, color);
        ColorValue2 fillColor = GetFillColor(run, color);
        DrawSymbol(run, symbol, font, fillColor, outlineColor, run.GetRunNode().clco(), hidden);
    }

    private void RenderTextEffects(FieldRun run, PointF point, string text, TransformMatrix transform, Cluster[] clusters)
    {
        // Effects are skipped entirely when dsbj().dmkx() holds. Emboss or engrave takes
        // precedence over shadow.
        if (!run.GetRunNode().Document().dsbj().dmkx())
        {
            if (run.GetFont().Emboss || run.GetFont().Engrave)
            {
                RenderEmbossText(run, point, text, transform, clusters);
            }
            else if (run.GetFont().Shadow)
            {
                RenderShadowText(run, point, text, transform, clusters);
            }
        }
    }
    /// <summary>
    /// Renders a field symbol in a small font.
    /// </summary>
    private void RenderSmallSymbol(FieldRun run, string symbol, bool hidden)
    {
        // Always an 8-point regular font with dhwv fill and no scale info.
        FontBase font = GetFontResolver().CreateLayout(StringTable2.Lookup(-2076910145), 8f, FontStyle.Regular);
        DrawSymbol(run, symbol, font, ColorValue2.dhwv, ColorValue2.Auto, null, hidden);
    }
    /// <summary>
    /// Renders check box symbol.
    /// </summary>
    private void RenderCheckBoxSymbol(FieldRun run, bool isChecked, bool hidden)
    {
        // Always a 12-point regular font. isChecked picks one of two strings.
        FontBase font = GetFontResolver().CreateLayout(StringTable2.Lookup(-2076780263), 12f, FontStyle.Regular);
        DrawSymbol(run, isChecked ? StringTable2.Lookup(-2076780395) : StringTable2.Lookup(-2076780386), font, ColorValue2.dhwv, ColorValue2.Auto, null, hidden);
    }

    private void DrawSymbol(FieldRun run, string symbol, FontBase font, ColorValue2 fillColor, ColorValue2 outlineColor, ScaleInfo scale, bool hidden)
    {
        SizeF sizeF = font.cfvr(symbol);
        ShapeNode2 shape = new ShapeNode2(font, fillColor, outlineColor, surface.etyh(run.GetPosition()), symbol, sizeF, 0f, false, null, hidden);
        // Scale info is ignored for hidden symbols and when it is null.
        surface.etyf((scale == null || hidden) ? ((Drawable)shape) : scale.esra(shape));
    }
    /// <summary>
    /// Renders the leader characters of a tab.
    /// </summary>
    private void RenderTabLeader(ShapeHandler tab)
    {
            char c = GetLeaderChar(tab.cabn());
            // A '\0' from GetLeaderChar means no leader.
            if (c == '\0')
            {
                return;
            }
            int num = tab.GetRunNode().ContentWidth;
            int num2 = tab.GetFontInfo().cfvt((int)c);
            int num3 = tab.GetRunNode().ComputeWidth(num2, 1);
            LayoutEntity run = tab.GetRunNode();
            // When the leader character has zero width in the tab's element, a new element of type
            // 12803 is built with a copied BaselineShift whose dsaq is -0.75 times the scaled
            // width (120 gives -90). Its width is then measured again.
            if (num3 == 0)
            {
                run = LayoutElementFactory.CreateElementForType(12803, null, CellRole.None, null);
                BaselineShift shift = BaselineShift.drzo(tab.GetRunNode().Document());
                int num4 = tab.GetRunNode().ComputeScaledWidth(num2);
                shift.dsaq((int)(num4 * -0.75f));
                shift.drzy(false);
                run.SetDocument(BaselineShift.drzp(shift));
                run.SetContainer(tab.GetRunNode().GetContainer());
                num3 = run.ComputeWidth(num2, 1);
            }
            // Leader count is tab width divided by character width, and the remainder shifts the
            // start right: width 1000 and character 90 give 11 characters starting 10 units in.
            int num5 = num / num3;
            int num6 = num % num3;
            string value = new string(c, num5);
            FieldHandler handler = new FieldHandler(run, value);
            handler.SetPosition(new PointF(tab.GetPosition().X + UnitConverter.dpqx(num6), tab.GetPosition().Y));
            RenderRunText(handler);
        
    }

    private static char GetLeaderChar(TabLeader leader)
    {
        // Line and Heavy both map to '_'. Any other leader gives '\0'.
        switch (leader)
        {
            case TabLeader.Dots:
                return '.';
            case TabLeader.Dashes:
                return '-';
            case TabLeader.Line:
                return '_';
            case TabLeader.MiddleDot:
                return '∙';
            case TabLeader.Heavy:
                return '_';
            default:
                return '\0';
        }
    }
    /// <summary>
    /// Renders the background of a run.
    /// </summary>
    private void RenderRunBackground(FieldRun run, bool applyShading)
    {
        // Order is note anchor, then shading, then highlight, so the highlight lies over the
        // shading.
        RenderBookmarkAnchor(run);
        if (applyShading)
        {
            // A shading pushed here is not popped in this method; the matching pop is the etyg in
            // RenderRunForeground.
            surface.etyf(run.GetFont().Shading);
        }
        RenderShading(run);
        RenderHighlight(run);
    }
    /// <summary>
    /// Renders the anchor of a note reference.
    /// </summary>
    private void RenderBookmarkAnchor(FieldRun run)
    {
        LayoutEntity entity = run.GetRunNode();
        // Runs need a parent from aqxa() and the djnf() option.
        if (entity.aqxa() == null || !entity.deju().djnf())
        {
            return;
        }
        // A SpecialCharElement in a StoryRoot anchors to the FootnoteElement2 found through
        // barl(). A FootnoteElement2 anchors to the SpecialCharElement found on its paragraph's
        // first line. Other runs return.
        bool flag = entity is SpecialCharElement && entity.aqxa() is StoryRoot;
        if (!flag && !(entity is FootnoteElement2))
        {
            return;
        }
        INamedItem2 namedItem2;
        if (!flag)
        {
            namedItem2 = ((ParagraphBox)entity.GetAltParent().GetSpanParent().dnxe().cdpr()).GetFirstLine().dhfq() as SpecialCharElement;
        }
        else
        {
            namedItem2 = ((CloneableBase)entity.GetSpanParent().dnxe()).barl() as FootnoteElement2;               
        }
        INamedItem2 namedItem = namedItem2;
        if (namedItem != null)
        {
            string fkge = namedItem.fkge;
            // The anchor takes the counterpart's fkge name and is placed at the run's x with y 0.
            PointF point = new PointF(run.GetPosition().X, 0f);
            PointF src_point = point;
            TextAnchor2 anchor = new TextAnchor2(surface.etyh(src_point), fkge);
            surface.etyf((Drawable)anchor);
        }
    }
    /// <summary>
    /// Renders the decorations drawn over the text of a run.
    /// </summary>
    private void RenderRunForeground(FieldRun run, bool applyShading)
    {
        if (applyShading)
        {
            surface.etyf(run.GetFont().Shading);
        }
        // Strikethrough is skipped for mergeable runs.
        if (run.HasStrikethrough() && !run.IsMergeable())
        {
            RenderStrikethrough(run);
        }
        underlineTracker.ProcessRun(run);
        RenderBorder(run);
        // This pop is unconditional. With applyShading false, it closes a shading pushed earlier
        // by RenderRunBackground(run, true).
        surface.etyg();
        // The rectangle with the djnp() option value is skipped for ShapeLayoutNode runs and when
        // that value's dicj() test holds.
        if (!surface.etyi().djnp().dicj() && !(run is ShapeLayoutNode))
        {
            surface.etyf(surface.etyf(run.GetRectangle()), surface.etyi().djnp());
        }
    }
    /// <summary>
    /// Renders the shading of a run.
    /// </summary>
    private void RenderShading(FieldRun run)
    {
        // Format id 25604 uses the shading's own fikp() test. Other runs ask the surface through
        // etyg. FlaggedNode runs get no shading fill here.
        bool flag = (run.GetFormatId() == 25604) ? run.GetFont().Shading.fikp() : surface.etyg(run.GetFont().Shading);
        if (flag && !(run is FlaggedNode))
        {
            qon.dqne(surface.etyf(run.GetBounds3()), run.GetFont().Shading, surface);
        }
    }
    /// <summary>
    /// Renders the highlight of a run.
    /// </summary>
    private void RenderHighlight(FieldRun run)
    {
        // No-op when the highlight color's dicj() test holds.
        if (!run.GetFont().ffqb().dicj())
        {
            DrawingShape rect = DrawingShape.dbyc(surface.etyf(run.GetBounds3()));
            if (run.HasBounds())
            {
                // Runs with their own bounds use them as the clip path.
                rect.bcgk(PathData.aegy(run.Bounds));
            }
            // When aqwz() is non-null, the color is snapped by ColorPalette.SnapColor using the
            // negated eeee() flag.
            ColorValue2 color = (run.GetSource().aqwz() == null) ? run.GetFont().ffqb() : ColorPalette.SnapColor(run.GetFont().ffqb(), !run.GetSource().dejv().eeee());
            rect.dbyc(new SolidFill(color));
            surface.etyf((Drawable)rect);
        }
    }
    /// <summary>
    /// Renders the strike through or double strike through effect.
    /// </summary>
    private void RenderStrikethrough(FieldRun run)
    {
        // Single strikethrough takes precedence over double.
        if (run.GetFont().StrikeThrough)
        {
            PointF position = run.GetPosition();
            float y = position.Y;
            ShapeLayoutNode shapeNode = run as ShapeLayoutNode;
            float num;
            if (shapeNode != null && shapeNode.IsSuppressedForDisplay())
            {
                // Suppressed shape nodes put the line half their left margin (converted) above the
                // baseline. Other runs use 0.23 × ffqf(true): 20 gives 4.6.
                num = UnitConverter.dpqx(shapeNode.GetRunNode().GetLeftMargin() / 2);
            }
            else
            {
                num = run.GetFont().ffqf(true) * 0.23f;
            }
            DrawStrikeLine(run, y - num);
            return;
        }
        if (run.GetFont().DoubleStrikeThrough)
        {
            for (int num2 = 0; num2 < 2; num2++)
            {
                // The two lines sit 0.18 and 0.28 of ffqf(true) above the baseline: 20 gives 3.6
                // and 5.6.
                float num3 = run.GetFont().ffqf(true) * doubleStrikeOffsets[num2];
                PointF position = run.GetPosition();
                float num4 = position.Y - num3;
                DrawStrikeLine(run, num4);
            }
        }
    }

    private void DrawStrikeLine(FieldRun run, float y)
    {
        PointF position = run.GetPosition();
        PointF point = new PointF(position.X, y);
        PointF position2 = run.GetPosition();
        PointF point2 = new PointF(position2.X + run.GetVisibleWidth(), y);
        // Line thickness is 5% of ffqf(true): 20 gives 1.
        float val = run.GetFont().ffqf(true) * 0.05f;
        DrawingShape line = DrawingShape.dbyc(surface.etyh(point), surface.etyh(point2));
        line.dbyc(new NodeWriter2(surface.etyf(run.GetFont().ffpx()), val));
        // When dsbj().dmkx() holds, the line is wrapped by the run's clco() scale info, matching
        // the path where text effects are skipped.
        Drawable drawable = run.GetRunNode().Document().dsbj().dmkx() ? run.GetRunNode().clco().esra(line) : line;
        ShapeLayoutNode shapeNode = run as ShapeLayoutNode;
        // Lines for shape nodes that render as text but are suppressed in layout go to
        // deferredStrikeLines, created on first use, instead of the surface.
        if (shapeNode != null && shapeNode.CanRenderAsText() && shapeNode.IsSuppressedInLayout())
        {
            if (deferredStrikeLines == null)
            {
                deferredStrikeLines = new List<Drawable>();
            }
            deferredStrikeLines.Add(drawable);
        }
        else
        {
            surface.etyf(drawable);
        }
    }

    private void RenderBorder(FieldRun run)
    {
        ZenbeMex.Border border = run.GetFont().Border;
        // Borders need a visible border, an open page (currentPage is null after EndPage) and a
        // measurable run.
        if (border.IsVisible && currentPage != null && run.GetRunNode().IsMeasurable())
        {
            if (!GetBorderPainter().ccjq())
            {
                GetBorderPainter().ccjj();
            }
            RectangleF rectangleF = run.GetRectangle();
            // The rectangle is kept within the page: Y is at least 0 and the height at most the
            // page height.
            RectangleF rectangleF2 = new RectangleF(rectangleF.X, Math.Max(0.0f, rectangleF.Y), rectangleF.Width, Math.Min(currentPage.GetHeight(), rectangleF.Height));
            RectangleF innerRect = surface.etyf(rectangleF2);
            BorderPainter painter = GetBorderPainter();
            RectangleF g = innerRect;
            // The first two edges get the border only when the run is first or last on its line.
            // Otherwise they get Border.fcjf.
            ZenbeMex.Border top = run.IsFirstOnLine() ? border : ZenbeMex.Border.fcjf;
            ZenbeMex.Border bottom = run.IsLastOnLine() ? border : ZenbeMex.Border.fcjf;
            painter.ccjj(g, top, bottom, border, border);
            // The last run on a line hands the collected border to the surface through
            // ccjj(surface).
            if (run.IsLastOnLine())
            {
                GetBorderPainter().ccjj(surface);
            }
        }
    }

    private static bool IsCustomFormatted(LayoutEntity entity)
    {
        return entity.HasCustomFormat();
    }
    private FontResolver2 GetFontResolver()
    {
        return fontResolver;
    }
    private BorderPainter GetBorderPainter()
    {
        return borderPainter;
    }
    /// <summary>
    /// Fractions of ffqf(true) for the two lines of a double strikethrough.
    /// </summary>
    private static readonly float[] doubleStrikeOffsets = new float[2] { 0.18f, 0.28f };
    /// <summary>
    /// A text drawing surface.
    /// </summary>
    private readonly FontProvider2 surface;
    /// <summary>
    /// Gets each drawn item through auoy and brackets drawing passes with the aupd/Invalidate and
    /// aupa/aupb calls.
    /// </summary>
    private readonly IPageRenderer pageRenderer;
    /// <summary>
    /// Tracks underlines that are drawn after the text.
    /// </summary>
    private readonly UnderlineTracker underlineTracker;
    /// <summary>
    /// Shared by every run on a page. ccjq() tells whether it needs its ccjj() setup before use.
    /// </summary>
    private readonly BorderPainter borderPainter;
    /// <summary>
    /// Whether child runs are output in reversed order.
    /// </summary>
    private readonly bool reversedOrder;
    /// <summary>
    /// Font information provider.
    /// </summary>
    private readonly FontResolver2 fontResolver;
    /// <summary>
    /// Non-null only between BeginPage and EndPage.
    /// </summary>
    private ShapeOffsetVisitor currentPage;
    /// <summary>
    /// Created in BeginPage and drawn in EndPage after the page context closes.
    /// </summary>
    private List<Drawable> pageElements;
    /// <summary>
    /// Null until DrawStrikeLine first defers a line.
    /// </summary>
    private List<Drawable> deferredStrikeLines;
    /// <summary>
    /// Runs waiting for the three-pass flush. Null outside a page.
    /// </summary>
    private List<FieldRun> pendingRuns;
    /// <summary>
    /// False while a hyperlink group is open, so CreateHyperlink returns null for shapes inside the
    /// group.
    /// </summary>
    private bool hyperlinksEnabled = true;
}
