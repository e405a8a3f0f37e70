using System.Collections.Generic;

internal sealed class ParagraphSplitter
{
    /// <summary>
    /// The layout host.
    /// </summary>
    private TextLayoutHost layoutHost;

    /// <summary>
    /// Gets the layout host.
    /// </summary>
    /// <value>The layout host.</value>
    protected TextLayoutHost GetLayoutHost()
    {
        return layoutHost;
    }

    /// <summary>
    /// Initializes this strategy.
    /// </summary>
    /// <param name="layoutElement">The layout host.</param>
    public void SetLayoutHost(TextLayoutHost layoutElement)
    {
        this.layoutHost = layoutElement;
    }

    /// <summary>
    /// Places the child in the available area or splits it.
    /// </summary>
    /// <param name="availableArea">The available area.</param>
    /// <param name="child">The child.</param>
    /// <returns></returns>
    public bool TrySplit(SizedCloneable availableArea, ElementBase child)
    {
        // lfz children are never placed or split here.
        if (child is lfz)
            return false;
        // Every other child must be a PositionedElement, or the cast throws InvalidCastException.
        PositionedElement item = (PositionedElement)child;
        // Once the compared measure reaches the area height, nothing is placed.
        if (availableArea.__ndba8509ec36716f388f40b3e() < availableArea.GetSize().Height)
        {
            float remainingHeight = availableArea.GetSize().Height - availableArea.__ndba8509ec36716f388f40b3e();
            // The test is strict: an item exactly as tall as the remaining space goes to
            // splitting. For example, height 100 with 60 used leaves 40, so a 40-high item is
            // split and a 30-high item is placed.
            if (remainingHeight > item.Size().Height)
            {
                item.OffsetY(availableArea.__n95c8889594336b51892b4c39());
                availableArea.__n9593504a917bf5c553c67673(item);
                return true;
            }
            else
                return TrySplitBox(item, remainingHeight);
        }
        else
            return false;
    }

    /// <summary>
    /// Handles the text span.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <param name="heightOfElement">The height of element.</param>
    /// <returns></returns>
    protected bool TrySplitBox(PositionedElement child, float heightOfElement)
    {
        PositionedElement[] spans = CreateSplitter(child).__naa0986735d692a63b0f5d0bb(heightOfElement, child);
        // A single piece means the element could not be split, and the layout is left unchanged.
        if (spans.Length > 1)
        {
            ReplaceWithSplits(spans);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Handles the splitted spans. Re arranges in the layout.
    /// </summary>
    /// <param name="children">The children.</param>
    protected void ReplaceWithSplits(PositionedElement[] children)
    {
        // The cursor is drained and refilled in this order: the element taken first, the two split
        // pieces, then every element that was still waiting.
        List<ElementBase> preserved = new List<ElementBase>();
        preserved.Add(GetLayoutHost().GetCursor().__n8c1db28a5a7bfa6c8de2a142());
        preserved.Add(children[0]);
        preserved.Add(children[1]);
        while (!GetLayoutHost().GetCursor().arwf())
            preserved.Add(GetLayoutHost().GetCursor().__n8c1db28a5a7bfa6c8de2a142());

        foreach (ElementBase watingElement in preserved)
            GetLayoutHost().GetCursor().__nb858a704795bb13ead356617(watingElement);

    }

    /// <summary>
    /// Creates the splitter for the specified element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns></returns>
    public ArrayBuilderBase CreateSplitter(PositionedElement element)
    {
        // Unmatched element types fall back to SingleItemArrayBuilder.
        if (element is ShapeElement)
        {
            return new gwy(this);
        }
        else if (element is SpacedTextLine)
        {
            return new PathSplitter2(this);
        }
        else if (element is RasterImageCopy)
        {
            return new PathSplitter(this);
        }
        else
            return new SingleItemArrayBuilder(this);
    }
}
