using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;

using ZenbeMex.Saving;

/// <summary>
/// Contains method for rendering multiple pages layout.
/// </summary>
internal sealed class FlowRenderer : Renderer
{
    internal FlowRenderer(MultiPageLayout layout, ColorValue2 color, IReadOnlyCollection<BlockData> blocks)
        : base(layout, color, blocks)
    {
    }

    /// <summary>
    /// Moves drawing canvas to the next page horizontally or vertically based on number of pages per row.
    /// </summary>
    /// <param name="pageSize">Size of a rendered page.</param>
    protected override void ApplySize(System.Drawing.SizeF pageSize)
    {
        // After the last column the canvas wraps to a new row. Y moves below the tallest page plus
        // the vertical gap, and X returns to half the border width. With 3 columns, page index 2
        // wraps back to 0.
        if (PageIndex == Layout.GetColumnCount() - 1)
        {
            OffsetY = MaxHeight + Layout.GetVerticalGap();
            OffsetX = Layout.BorderWidth / 2f;
            PageIndex = 0;
        }
        else
        {
            OffsetX += pageSize.Width + Layout.GetHorizontalGap();
            PageIndex += 1;
        }
    }
}
