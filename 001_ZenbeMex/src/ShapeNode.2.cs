/*
 * Abstract base that pairs a shape with a fill source and a group of drawing nodes; both are
 * supplied later through setters, and subclasses build them via CreateShapeSource and CreateNodes.
 * InsertWrapper reads both, so both must be set before it is called. It acts only for inline wrap
 * and a color whose dicj() is false, and then puts a shape from bxfx() with that solid fill at
 * index 0 of the nodes.
 */
using ZenbeMex.Drawing;

internal abstract class ShapeNode
{
    protected ShapeNode(ZenbeMex.Drawing.ShapeBase shape)
    {
        this.shape = shape;
    }

    private FillSource shapeSource;

    internal abstract FillSource CreateShapeSource();
    
    private ShapeGroup nodes;
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    internal void InsertWrapper()
    {
        ColorValue2 angleLine = shapeSource.bxfz().fent().afgl();
        if (shapeSource.bxfz().WrapType != WrapType.Inline)
        {
            return;
        }

        if (angleLine.dicj())
        {
            return;
        }

        DrawingShape lineGraphicsObject = DrawingShape.dbyc(shapeSource.bxfx());
        lineGraphicsObject.dbyc(new SolidFill(angleLine));
        GetNodes().ahsr(0, lineGraphicsObject);
    }

    internal abstract ShapeGroup CreateNodes(FillSource caption);
    
    internal ZenbeMex.Drawing.ShapeBase GetShape()
    {
        return shape;
    }

    internal FillSource GetShapeSource()
    {
        return shapeSource;
    }

    internal void SetShapeSource(FillSource value)
    {
        shapeSource = value;
    }

    internal ShapeGroup GetNodes()
    {
        return nodes;
    }

    internal void SetNodes(ShapeGroup value)
    {
        nodes = value;
    }
}
