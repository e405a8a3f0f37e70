/*
 * Configures a gradient fill. Configure returns another IGradientFill, a BrushOptions for bounds
 * and a layout collector, or a GradientVariant for a list of gradient stops, and it also binds to
 * a graphics context. Getters report rotation with the shape and the GradientStyle.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

internal interface IGradientFill
{
    IGradientFill Configure();

    BrushOptions Configure(RectangleF bounds, RenderContext6 layoutCollector, bool deliverOutput);

    void Configure(IDocumentContext2 graphics, bool optimizeForSinglePageOutput);

    void Configure(RenderContext6 layoutCollector);

    GradientVariant Configure(IList<GradientStop> lstGsPos);

    bool IsRotateWithShape();

    GradientStyle Style();
}
