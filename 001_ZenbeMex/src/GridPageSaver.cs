/*
 * Places pages side by side: after each page is sized, offsetX grows by its width plus
 * layoutSettings.fiel(). Starting from 0, a 600-wide page with a gap of 20 puts the next page at
 * 620.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

internal sealed class GridPageSaver : MultiPageLayoutBase
{
    internal GridPageSaver(MultiPageLayout layout, ColorValue color, IReadOnlyCollection<LayoutItem2> items) : base(layout, color, items)
    {
    }

    protected override void OnPageSized(SizeF size)
    {
        offsetX = (float)(offsetX + size.Width + this.layoutSettings.fiel());
    }
}
