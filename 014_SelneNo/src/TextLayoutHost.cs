/*
 * Acts as the shared hub for text layout: the cursor queue, splitter, layout box, text frame and
 * word layout each receive this host, so they can reach one another through its getters. The
 * Create methods build elements through the current text frame, place them at the layout box
 * location plus its padding, and enqueue them on the cursor. MeasureLines then drains the queue,
 * wrapping each ready item's children in a page sized to the layout box. Elements must therefore
 * be created before MeasureLines is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TextLayoutHost
{
    private readonly ActionQueue cursor;
    private TextFrame textFrame;
    private readonly ParagraphSplitter fontProvider;
    private readonly TextMeasurer styleSource;
    private readonly SizedCloneable layoutBox;
    private PageElementProvider wordLayout;

    public TextLayoutHost(FontSpec font, ArgbColor color, ParagraphSplitter splitter, TextMeasurer measurer, SizeF size, FloatQuad2 padding)
    {
        cursor = new ActionQueue(this);
        fontProvider = splitter;
        fontProvider.SetLayoutHost(this);
        styleSource = measurer;
        layoutBox = new SizedCloneable(size, padding, this);
        textFrame = new TextFrame(font, color, this);
        wordLayout = new PageElementProvider(this);
    }

    public void SetTextFrame(TextFrame frame)
    {
        textFrame = frame;
    }

    public TextFrame GetTextFrame()
    {
        // SetTextFrame accepts null; after that, this getter and every Create method throw
        // ArgumentNullException.
        if (textFrame == null)
            throw new ArgumentNullException("textFrame", "The text frame is not set.");

        return textFrame;
    }

    public ParagraphSplitter GetFontProvider()
    {
        return fontProvider;
    }

    public TextMeasurer GetStyleSource()
    {
        return styleSource;
    }

    public PageElementProvider GetWordLayout()
    {
        return wordLayout;
    }

    public ActionQueue GetCursor()
    {
        return cursor;
    }

    public PaperSettings[] MeasureLines()
    {
        var pages = new List<PaperSettings>();
        SizedCloneable item;
        // Each ready item becomes one page, and the loop ends when TakeReadyItem returns null.
        while ((item = cursor.TakeReadyItem()) != null)
        {
            var page = new PaperSettings(layoutBox.GetSize().Width, layoutBox.GetSize().Height);
            page.AddChildren(item.GetChildNodes());
            pages.Add(page);
        }

        return pages.ToArray();
    }

    public ShapeElement CreateTextLine(FloatQuad2 padding)
    {
        ShapeElement shape = GetTextFrame().CreateShape(padding, layoutBox);
        PositionLayout(shape, layoutBox);
        cursor.Enqueue(shape);
        return shape;
    }

    public RasterImageCopy CreateTextBlock(int columnCount, FloatQuad2 padding)
    {
        RasterImageCopy block = GetTextFrame().CreateBlock(columnCount, padding, layoutBox);
        PositionLayout(block, layoutBox);
        cursor.Enqueue(block);
        return block;
    }

    public RasterImageCopy CreateTextGrid(string[][] cells, FloatQuad2 padding, FloatQuad2 cellPadding)
    {
        // The column count comes from the first row, so an empty grid or an empty first row is
        // rejected. Later rows add as many cells as they hold.
        if (cells.Length == 0)
            throw new ArgumentOutOfRangeException("cells");

        int columnCount = cells[0].Length;
        if (columnCount == 0)
            throw new ArgumentOutOfRangeException("cells");

        RasterImageCopy block = GetTextFrame().CreateBlock(columnCount, padding, layoutBox);
        PositionLayout(block, layoutBox);

        // Each row of strings becomes one row of cells, each cell holding one paragraph with the
        // given cell padding.
        for (int rowIndex = 0; rowIndex < cells.Length; rowIndex++)
        {
            var row = block.CreateImage();
            for (int columnIndex = 0; columnIndex < cells[rowIndex].Length; columnIndex++)
            {
                row.AddCell().AddParagraph(0f, cellPadding).AppendText(cells[rowIndex][columnIndex]);
            }
        }

        cursor.Enqueue(block);
        return block;
    }

    public SizedCloneable CloneMetrics()
    {
        // Returns a copy, so callers can change the metrics without touching the host's layout
        // box.
        return (SizedCloneable)layoutBox.Clone();
    }

    protected void PositionLayout(PositionedElement element, SizedCloneable box)
    {
        // Placement uses the host's layoutBox. The x offset comes from padding.GetY() and the y
        // offset from padding.GetX(). With location (10, 20), GetX 3 and GetY 5, the element lands
        // at (15, 23).
        PointF location = layoutBox.Location();
        FloatQuad2 padding = layoutBox.Padding();
        element.Location(new PointF(location.X + padding.GetY(), location.Y + padding.GetX()));
    }

    public void RefreshCursor()
    {
        // Each call enqueues a fresh cursor element from the current text frame.
        cursor.Enqueue(GetTextFrame().CreateCursorElement());
    }

    public void ApplyOptions(ArgbColor color)
    {
        textFrame.SetColor(color);
    }

    public void ApplyFormat(FontSpec font)
    {
        textFrame.SetFont(font);
    }
}
