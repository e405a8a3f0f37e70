/*
 * Turns a start and end point into a drawable node list. It creates one path between the two
 * points, strokes it with the stored colour and thickness, and wraps it in a group. The returned
 * array always holds exactly that one group.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Rendering;

internal sealed class PathNodeBuilder
{
    private RgbColor color;
    private float strokeThickness;

    public PathNodeBuilder(RgbColor color, float strokeThickness)
    {
        this.color = color;
        this.strokeThickness = strokeThickness;
    }

    public GarmenixNode[] BuildNodes(PointF startRelative, PointF endRelative)
    {
        var result = new List<GarmenixNode>();
        var path = GarmenixPath.Create(startRelative, endRelative);
        // A new StrokeStyle is built on each call, so setting its width does not affect paths
        // returned by earlier calls.
        path.StrokeStyle = new StrokeStyle(this.color);
        path.StrokeStyle.Width = this.strokeThickness;
        var group = new GarmenixGroup();
        group.AddChild(path);
        result.Add(group);
        return result.ToArray();
    }
}
