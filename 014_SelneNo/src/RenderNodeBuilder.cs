/*
 * Builds render nodes for a stack layout from its owner triple. Child nodes come from the third
 * element's CreateNodes. The background is a rectangle at the layout's location and size, filled
 * with the second element's color and wrapped in a group. Each method returns an empty array when
 * its part is absent.
 */
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed class RenderNodeBuilder
{
    protected PageBuilder pageBuilder;

    public RenderNodeBuilder(PageBuilder pageBuilder)
    {
        this.pageBuilder = pageBuilder;
    }

    public GarmenixNode[] GetChildNodes(StackLayout layout)
    {
        List<GarmenixNode> nodes = new List<GarmenixNode>();
        ReferenceTriple owner = layout.GetOwner();
        if (owner != null && owner.GetThird() != null)
        {
            nodes.AddRange(owner.GetThird().CreateNodes(layout));
        }

        return nodes.ToArray();
    }

    public GarmenixNode[] GetBackgroundNodes(StackLayout layout)
    {
        ReferenceTriple owner = layout.GetOwner();
        List<GarmenixNode> nodes = new List<GarmenixNode>();
        // The background is drawn only when the owner exists and the color is non-null and not
        // ArgbColor.Color00000000.
        if (owner != null && owner.GetSecond() != ArgbColor.Color00000000 && owner.GetSecond() != null)
        {
            GarmenixPath path = GarmenixPath.CreateRectangle(new System.Drawing.RectangleF(layout.GetLocation(), layout.GetSize()));
            path.SetBrush(new SolidBrushHolder(owner.GetSecond()));
            GarmenixGroup group = new GarmenixGroup();
            group.AddChild(path);
            nodes.Add(group);
        }

        return nodes.ToArray();
    }
}
