/*
 * Builds a group shape from markup in order: first its attributes, then the v:shapelayout entries
 * and the given font properties, then its child elements. The group's size and position are then
 * fitted to the bounding box of its direct children. The group is appended to the parent unless it
 * is empty and the parent is itself a group.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Reads a group shape and its children from shape markup.
/// </summary>
internal static class ShapeGroupBuilder
{
    internal static void AddGroupShape(DocumentContext9 context, CompositeNode parent, FontProperties properties)
    {
        GroupShape groupShape = new GroupShape(context.eoey());
        ReadCommonAttributes(context, groupShape);
        ElementWrapper layoutElement = (ElementWrapper)context.eofb()[context.eofe(), "v:shapelayout", context.eoew(), true];
        if (layoutElement != null && layoutElement.bdhc() != null)
            layoutElement.bdhc().CopyEntriesTo(groupShape.fepd());
        if (properties != null)
            properties.CopyEntriesTo(groupShape.fent());
        ReadChildren(context, groupShape, properties);
        // An empty group is still kept when the parent is not a group shape; only an empty nested
        // group is dropped.
        if (groupShape.GetChildNodes(NodeType.Any, false).Count > 0 || !(parent is GroupShape))
        {
            FitToChildren(groupShape);
            parent.AppendChild(groupShape);
        }
    }

    private static void FitToChildren(ShapeBase shape)
    {
        if (shape.GetChildNodes(NodeType.Any, false).Count <= 0)
            return;
        double left = double.MaxValue;
        double top = double.MaxValue;
        double right = double.MinValue;
        double bottom = double.MinValue;
        // Each direct child is cast to ShapeBase, so a child of any other type throws
        // InvalidCastException.
        foreach (ShapeBase childNode in shape.GetChildNodes(NodeType.Any, false))
        {
            left = System.Math.Min(childNode.Left, left);
            top = System.Math.Min(childNode.Top, top);
            right = System.Math.Max(childNode.Right, right);
            bottom = System.Math.Max(childNode.Bottom, bottom);
        }

        // For example, children spanning left 10 to right 110 and top 20 to bottom 70 give a 100 ×
        // 50 size. The int casts truncate any fractions.
        System.Drawing.Size size = new System.Drawing.Size((int)(right - left), (int)(bottom - top));
        // A zero-by-zero box leaves the size untouched, but the position below is still set.
        if (size.Height > 0 || size.Width > 0)
        {
            shape.CoordSize = size;
            shape.Width = size.Width;
            shape.Height = size.Height;
        }

        shape.feoe((int)left);
        shape.feof((int)top);
        shape.Left = shape.feno();
        shape.Top = shape.fenx();
    }

    private static void ReadCommonAttributes(DocumentContext9 context, ShapeBase shape)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            // An attribute reaches the switch only when neither of the two eoes calls returns true
            // for it.
            if (!context.eoes(reader) && !context.eoes(context, shape.fepd(), "Common Shape Attributes"))
            {
                switch (reader.GetLocalName())
                {
                    case "balance":
                        shape.fepd().SetValue(4154, reader.ValueInt());
                        break;
                    case "columns":
                    case "style.rotation":
                    case "emu.stroke.weight":
                    case "textboxrect.inset":
                    case "emu.x":
                    case "emu.y":
                    case "googlejpegc":
                    case "cy":
                    case "down":
                    case "x":
                    case "googlejbig2globals":
                        // These attributes are dropped with a MajorFormattingLoss warning, and any
                        // other name is reported through the fallback eoes call.
                        context.eoes(WarningType.MajorFormattingLoss, false, "Common Shape Attributes");
                        break;
                    default:
                        context.eoes("Common Shape Attributes", reader.GetLocalName());
                        break;
                }
            }
        }
    }

    private static void ReadChildren(DocumentContext9 context, ShapeBase shape, FontProperties properties)
    {
        PathDataStream reader = context.eofa();
        while (reader.ReadUntilElement("Common Shape Attributes", (MatchMode)7))
        {
            // A child that the static eoes call consumes leads to eoff(true). Otherwise, a
            // DataLoss warning is raised only when fepd() does not take the child and eoeu accepts
            // its name.
            if (DocumentContext9.eoes(context, shape, properties, null, "Common Shape Attributes"))
            {
                context.eoff(true);
            }
            else if (!context.eoes(shape.fepd()) && DocumentContext9.eoeu(reader.GetLocalName()))
            {
                context.eoes(WarningType.DataLoss, true, "Common Shape Attributes");
            }
        }
    }
}
