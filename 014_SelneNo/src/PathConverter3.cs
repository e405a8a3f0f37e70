/*
 * Turns a GarmenixPath tree into a GraphicsPath by recursion. Figures become Figure objects made
 * of shapes, nested paths are converted and added, and other children are skipped. The fill mode
 * is cast from dptr().
 */
using System.Linq;
using SelneNo;
using SelneNo.Shapes;
using Aspose.Rendering;

/// <summary>
/// Converts rendering paths into graphics paths.
/// </summary>
internal static class PathConverter3
{
    internal static GraphicsPath ConvertPath(GarmenixPath content)
    {
        var path = new GraphicsPath((FillMode)content.dptr());
        for (int i = 0; i < content.ChildCount(); i++)
        {
            var figure = content[i] as GarmenixPathFigure;
            if (figure != null)
            {
                path.AddFigure(ConvertFigure(figure));
            }
            else
            {
                var subPath = content[i] as GarmenixPath;
                if (subPath != null)
                {
                    path.AddPath(ConvertPath(subPath));
                }
            }
        }

        return path;
    }

    internal static Figure ConvertFigure(GarmenixPathFigure fig)
    {
        var fGdi = new Figure();
        // The figure carries the closed flag, while every shape in it is built with isClosed
        // false.
        fGdi.IsClosed = fig.IsClosed();
        for (var i = 0; i < fig.ChildCount(); i++)
            fGdi.AddShape(ConvertGarmenixNode(fig[i], false));
        return fGdi;
    }

    private static Shape ConvertGarmenixNode(GarmenixNode node, bool isClosed)
    {
        var node1 = node as GarmenixPolyLineSegment;
        if (node1 != null)
        {
            return new PolygonShape(GraphicsConversions.ToAspose(node1.dput().ToArray()), isClosed);
        }
        var node2 = node as BezierNode;
        if (node2 != null)
        {
            // A Bezier node becomes one shape built from its four curve points, in the order the
            // getters are read.
            return new BezierShape(GraphicsConversions.ToAspose(new System.Drawing.PointF[]
            {
                node2.GetCurve().ckvj(),
                node2.GetCurve().ckvl(),
                node2.GetCurve().ckvn(),
                node2.GetCurve().ckvp()
            }), isClosed);
        }

        // Any other node type yields null, which ConvertFigure passes to AddShape unchanged.
        return null;
    }
}
