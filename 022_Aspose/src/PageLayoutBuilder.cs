/*
 * Serves as the shared context for a page layout. The constructor creates the element queue, the
 * layout area, the view and the content state, hands each of them this builder, and registers the
 * builder with the splitter. The Add methods create elements through the active view, place them
 * and enqueue them. BuildPages then dequeues until it gets null and makes one page per item, sized
 * by the layout area and placed at the item's location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Rendering;

internal sealed class PageLayoutBuilder
{

    public PageLayoutBuilder(TextFontMetrics metrics, RgbColor color, TextFrameSplitter splitter, LayoutResources resources, SizeF sizeF0, ColorModel colorModel)
    {
        this.pageCursor = new SequenceQueue(this);
        this.host = splitter;
        // The splitter receives this builder before the later fields are set, so during this call
        // GetActiveView would throw and GetResources and GetContentState return null.
        this.host.SetLayoutContext(this);
        this.resources = resources;
        this.layoutArea = new SizedCollection(sizeF0, colorModel, this);
        this.activeView = new LayoutView(metrics, color, this);
        this.contentState = new NodeBuilder(this);
    }

    public void SetActiveView(LayoutView view)
    {
        this.activeView = view;
    }

    public LayoutView GetActiveView()
    {
        if (this.activeView == null)
        {
            // SetActiveView accepts null, and this check reports that case.
            throw new ArgumentNullException(StringTable.DecodeString(2109586860), StringTable.DecodeString(2109586883));
        }

        return this.activeView;
    }

    public TextFrameSplitter GetHost()
    {
        return this.host;
    }

    public LayoutResources GetResources()
    {
        return this.resources;
    }

    public NodeBuilder GetContentState()
    {
        return this.contentState;
    }

    public SequenceQueue GetPageCursor()
    {
        return this.pageCursor;
    }

    public GarmenixPage[] BuildPages()
    {
        List<GarmenixPage> list = new List<GarmenixPage>();
        SizedCollection page;
        while ((page = this.pageCursor.Dequeue()) != null)
        {
            SizeF sizeF = this.layoutArea.GetSize();
            // Width and height come from the layout area, so all pages share one size and only
            // their locations differ.
            GarmenixPage garmenixPage = new GarmenixPage((double)sizeF.Width, (double)this.layoutArea.GetSize().Height);
            garmenixPage.SetPageLocation(page.GetLocation());
            list.Add(garmenixPage);
        }

        return list.ToArray();
    }

    public ScaledContainer AddElement(ColorModel colorModel)
    {
        ScaledContainer container = this.GetActiveView().Create(colorModel, (LayoutBlock)this.layoutArea);
        this.PositionElement(container, this.layoutArea);
        this.pageCursor.Enqueue(container);
        return container;
    }

    public DerivedStyleNode AddElementAt(int count, ColorModel colorModel)
    {
        DerivedStyleNode node = this.GetActiveView().Create(count, colorModel, (LayoutBlock)this.layoutArea);
        this.PositionElement(node, this.layoutArea);
        this.pageCursor.Enqueue(node);
        return node;
    }

    public DerivedStyleNode AddTextGrid(string[][] cells, ColorModel tableModel, ColorModel cellModel)
    {
        // The column count comes from the first row, which must be non-empty; later rows add as
        // many cells as they themselves hold.
        if (cells.Length == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109586938));
        }

        int num = cells[0].Length;
        if (num == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109586705));
        }

        DerivedStyleNode node = this.GetActiveView().Create(num, tableModel, (LayoutBlock)this.layoutArea);
        this.PositionElement(node, this.layoutArea);
        // A 2 by 3 grid adds two layers with three items each, and every item holds one text
        // shape.
        for (int i = 0; i < cells.Length; i++)
        {
            ColumnStackItem row = node.AttachNewLayer();
            for (int j = 0; j < cells[i].Length; j++)
            {
                ScaledLayer cell = row.AttachNewItem();
                StackLayout text = cell.CreateShape(0f, cellModel);
                text.AddMatching(cells[i][j]);
            }
        }

        this.pageCursor.Enqueue(node);
        return node;
    }

    public SizedCollection GetLayoutAreaCopy()
    {
        // Returns a clone rather than the builder's own instance.
        return (SizedCollection)this.layoutArea.Clone();
    }

    protected void PositionElement(LayoutElement element, SizedCollection area)
    {
        // Uses the builder's layout area, not the area argument, and places the element at its far
        // corner: location (10,20) with bounds 100 by 50 gives (110,70).
        PointF pointF = this.layoutArea.GetLocation();
        PointF pointF2 = new PointF(pointF.X + this.layoutArea.GetBounds().GetWidth(), this.layoutArea.GetLocation().Y + this.layoutArea.GetBounds().GetHeight());
        element.SetLocation(pointF2);
    }

    public void AppendDefault()
    {
        this.pageCursor.Enqueue(this.GetActiveView().Create());
    }

    public void SetFormat(RgbColor color)
    {
        // Goes to the field directly, so a null view is not reported with GetActiveView's
        // exception.
        this.activeView.SetFormat(color);
    }

    public void SetStyle(TextFontMetrics metrics)
    {
        this.activeView.SetStyle(metrics);
    }

    private readonly SequenceQueue pageCursor;

    private LayoutView activeView;

    private readonly TextFrameSplitter host;

    private readonly LayoutResources resources;

    private readonly SizedCollection layoutArea;

    private NodeBuilder contentState;
}
