/*
 * Places a layout box on a page when it fits; otherwise a splitter picked by the box's type breaks
 * it, and the pieces are fed back through the container's page cursor. SetContainer must be called
 * before any split, because MoveItems reads the container.
 */
using System.Collections.Generic;

/// <summary>
/// Places layout items on a page and splits them when they do not fit.
/// </summary>
internal sealed class ContentSplitter
{
    private PageBuilder _container;

    public ContentSplitter()
    {
    }

    protected PageBuilder GetContainer()
    {
        return this._container;
    }

    public void SetContainer(PageBuilder value)
    {
        this._container = value;
    }

    public bool TryPlaceItem(SizedPageCollection page, LayoutItem item)
    {
        if (item is EmptyVisitor)
        {
            return false;
        }

        LayoutBox box = (LayoutBox)item;
        // Only a page whose computed height is still below its size can take more; a full page
        // returns false.
        if (page.ComputeHeight() < page.GetSize().Height)
        {
            float remaining = page.GetSize().Height - page.ComputeHeight();
            // The box must be strictly shorter than the space left. Example: page 800, used 700
            // and box 150 leave 100, so the box goes to SplitBlock.
            if (remaining > box.GetSize().Height)
            {
                float offset = page.SumHeights();
                box.MoveDown(offset);
                page.AddChild(box);
                return true;
            }

            return this.SplitBlock(box, remaining);
        }

        return false;
    }

    protected bool SplitBlock(LayoutBox box, float availableHeight)
    {
        LayoutBox[] parts = this.CreateSplitter(box).GenerateSegments(availableHeight, box);
        // A single part means the box could not be broken, so nothing is moved and false is
        // returned.
        if (parts.Length > 1)
        {
            this.MoveItems(parts);
            return true;
        }

        return false;
    }

    protected void MoveItems(LayoutBox[] parts)
    {
        var items = new List<LayoutItem>();
        items.Add(this.GetContainer().GetPageCursor().anpl());
        items.Add(parts[0]);
        items.Add(parts[1]);
        while (!this.GetContainer().GetPageCursor().anpj())
        {
            items.Add(this.GetContainer().GetPageCursor().anpl());
        }

        foreach (LayoutItem item in items)
        {
            this.GetContainer().GetPageCursor().anpk(item);
        }
    }

    public ShapeGeneratorBase CreateSplitter(LayoutBox box)
    {
        if (box is ScaledContainer)
        {
            return new TableSplitter(this);
        }

        if (box is StackedLayoutGroup)
        {
            return new PathSplitter(this);
        }

        if (box is ImageBlock)
        {
            return new ImageSplitter(this);
        }

        return new SingleElementProvider(this);
    }
}
