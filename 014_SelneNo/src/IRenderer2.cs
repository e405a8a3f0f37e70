/*
 * Renders a ConfigNode onto a canvas of the given Size. Scale is passed by ref, so the renderer
 * can change the caller's value, and the second overload adds a recursive flag.
 */
using System.Drawing;

internal interface IRenderer2
{
    void RenderNodes(ConfigNode node, Aspose.Rendering.GarmenixCanvas canvas, Size size, ref SizeF scale);
    void RenderNodes(ConfigNode node, Aspose.Rendering.GarmenixCanvas canvas, Size size, ref SizeF scale, bool recursive);
}
