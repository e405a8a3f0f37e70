/*
 * Turns a group shape into a new group that holds converted copies of its children. Nested groups
 * are handled by their own flattener instances, and plain shapes are passed to ShapeConverter4.
 * BuildGroup sets up the new group's descriptor and its coordinate size from the source group. It
 * copies line and fill from the first child when that child is a plain shape; otherwise it uses a
 * white fill and a black line. It then flattens and places each chosen child. The locked and
 * anchored flags are stored per instance and returned through IShapeFlags, and the flattener
 * passes itself as those flags when the line format is applied.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class GroupShapeFlattener : IShapeFlags
{
    private bool anchored;
    private readonly GroupShape group;
    private readonly bool locked;
    private readonly SaveContext saveContext;
    /// <summary>
    /// A single-entry lookup, filled once by the static constructor.
    /// </summary>
    private static readonly LookupTable2<string> nameMap;
    private GroupShapeFlattener(GroupShape group, bool locked, bool anchored, SaveContext saveContext) 
    {
        this.group = group;
        this.locked = locked;
        this.anchored = anchored;
        this.saveContext = saveContext;
    }
    static GroupShapeFlattener() 
    {
        nameMap = new LookupTable2<string>();
        nameMap[StringTable2.Lookup(-2076452459)] = StringTable2.Lookup(-2076452448);
    }
    internal static ShapeBase Flatten(ShapeBase shape, bool locked, SaveContext saveContext) 
    {
        return Flatten(shape, locked, false, saveContext);
    }
    /// <summary>
    /// A group gets its own flattener instance. Any other shape is cast to Shape and converted
    /// directly, and both paths keep the given locked and anchored flags.
    /// </summary>
    private static ShapeBase Flatten(ShapeBase shape, bool locked, bool anchored, SaveContext saveContext) 
    {
        if (shape.ShapeType == ShapeType.Group) 
        {
            GroupShapeFlattener flattener = new GroupShapeFlattener((GroupShape)shape, locked, anchored, saveContext);
            return flattener.CreateGroup();
        }
        return ShapeConverter4.Create((Shape)shape, locked, anchored, saveContext);
    }
    public bool IsHidden() 
    {
        return false;
    }
    public bool IsLocked() 
    {
        return this.locked;
    }
    public ShapeBase GetShape() 
    {
        return this.group;
    }
    public bool IsAnchored() 
    {
        return this.anchored;
    }
    public void IsHidden(bool value) 
    {
        this.anchored = value;
    }
    private GroupShape BuildGroup(GroupShape target) 
    {
        // The descriptor is attached to the target before its properties are set, so later calls
        // to target.GetDescriptor() return this same object.
        Descriptor2 descriptor = new Descriptor2(ShapeType2.Group);
        target.SetDescriptor(descriptor);
        descriptor.SetRotation(0d);
        descriptor.SetName(ShapeConverter4.GetShapeName(this.group));
        descriptor.SetFlip(FlipOrientation.None);
        // The new group's coordinate size equals the source group's width and height.
        target.GetCoordSize().SetWidth(this.group.Width, false);
        target.GetCoordSize().SetHeight(this.group.Height, false);
        ShapeBase firstChild = (ShapeBase)this.group.FirstChild;
        DrawingStyleBase style;
        // Only a plain first child supplies the line and fill. An empty group, or one whose first
        // child is itself a group, takes the default white fill and black line in the else branch.
        bool firstIsShape = firstChild != null && firstChild.ShapeType != ShapeType.Group;
        if (firstIsShape) 
        {
            IShapeFlags flags = ShapeConverter4.Create((Shape)firstChild, this.saveContext);
            ShapeStrokeConverter.ApplyLineFormat(ShapeStrokeConverter.BuildLineFormat(flags, target), target, this);
            style = (DrawingStyleBase)target.GetDescriptor();
            style.Assign(ShapeFormatConverter.CreateShapeFill(flags, target));
            // When the fill type is 0, the brush is treated as a PictureShape and gets the first
            // child's drawing data.
            if (style.Brush().GetFillType() == 0) 
            {
                ShapeFormatConverter.CopyDrawingData((PictureShape)style.Brush(), firstChild);
            }
            // A line whose fill is None is removed completely by assigning a null LineFormat.
            if (descriptor.Pen().GetFill().GetFillType() == FillKind.None) 
            {
                descriptor.Assign((LineFormat)null);
            }
        } 
        else 
        {
            descriptor.Assign(new ShadingNode(ColorConverter4.FromColorValue(new ColorValue2(255, 255, 255))));
            descriptor.Brush().Owner(target);
            LineFormat line = new LineFormat();
            line.SetFill(new ShadingNode(ColorConverter4.FromColorValue(new ColorValue2(0, 0, 0))));
            ShapeStrokeConverter.ApplyToShape(line, target);
        }
        foreach (ShapeBase child in this.group.GetChildNodes(NodeType.Any, false))
        {
            // A child is skipped only when it is mergeable, the first child supplied the
            // formatting, and the child is not line-like. Because & does not short-circuit,
            // IsMergeable is evaluated for every child.
            if (!(child.IsMergeable() & firstIsShape) || ShapeFormatConverter.IsLineLike(child)) 
            {
                // Children are always flattened unlocked, whatever this group's locked flag is,
                // and are positioned within the new group's descriptor.
                ShapeBase flattened = Flatten(child, false, this.saveContext);
                this.PlaceChild(flattened, child, descriptor, false);
                target.AppendChild(flattened);
            }
        }
        PresetShapeBuilder.ResetTextMargins(target);
        return target;
    }
    /// <summary>
    /// Unless keepAbsolute is set, each position is shifted by the source group's coordinate origin
    /// and then scaled from coordinate units to the parent descriptor's size. The scaled width and
    /// height are also stored on the target as attributes 4131 and 4132.
    /// </summary>
    private void PlaceChild(ShapeBase target, ShapeBase source, ShapeDescriptorBase parent, bool keepAbsolute) 
    {
        ShapeTransform2 transform = target.GetDescriptor().Transform;
        transform.SetLeft(ScaleValue(source.Left - (keepAbsolute ? 0 : this.group.GetCoordOriginX()), this.group.GetCoordWidth(), parent.Transform.GetWidth(), keepAbsolute));
        transform.SetTop(ScaleValue(source.Top - (keepAbsolute ? 0 : this.group.GetCoordOriginY()), this.group.GetCoordHeight(), parent.Transform.GetHeight(), keepAbsolute));
        transform.SetWidth(ScaleValue(source.Width, this.group.GetCoordWidth(), parent.Transform.GetWidth(), keepAbsolute));
        transform.SetHeight(ScaleValue(source.Height, this.group.GetCoordHeight(), parent.Transform.GetHeight(), keepAbsolute));
        target.SetAttr(4131, transform.GetWidth());
        target.SetAttr(4132, transform.GetHeight());
    }
    /// <summary>
    /// Computes value * size / coordSize. A zero coordSize or a zero value returns 0, which avoids
    /// dividing by zero. Example: value 500 in a coordinate width of 1000 mapped onto a size of 200
    /// gives 100.
    /// </summary>
    private static double ScaleValue(double value, double coordSize, double size, bool keepAbsolute) 
    {
        if (keepAbsolute) 
        {
            return value;
        }
        if (MathUtil.AreEqual(coordSize, 0d) || MathUtil.AreEqual(value, 0d)) 
        {
            return 0d;
        }
        return value * size / coordSize;
    }
}
