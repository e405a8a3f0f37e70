/*
 * Resolves every shape to an empty render result, ignoring the shape, the render bridge and the
 * device context.
 */
using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class DefaultResolver2 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        return RenderResult2.CreateEmpty();
    }
}
