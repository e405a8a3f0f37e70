/*
 * Renderer whose ApplySize advances OffsetY by each size's height plus Layout.fhxs().
 */
using System.Collections.Generic;
using ZenbeMex.Saving;

internal sealed class TwoPageRenderer : Renderer
{
    internal TwoPageRenderer(MultiPageLayout layout, ColorValue2 color, IReadOnlyCollection<BlockData> blocks) : base(layout, color, blocks)
    {
    }

    protected override void ApplySize(System.Drawing.SizeF size)
    {
        OffsetY += size.Height + Layout.fhxs();
    }
}
