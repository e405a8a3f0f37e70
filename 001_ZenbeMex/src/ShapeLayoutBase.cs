using ZenbeMex.Drawing;

/// <summary>
/// Holds a shape, a current frame and a group of records for subclasses, which supply the frame and
/// create the records. ApplyWrapSpacing acts only for inline wrap with a color whose azhc() is
/// false. In that case it inserts a drawing shape stroked with that color at index 0 of the
/// records. The frame and the records must therefore be set first.
/// </summary>
internal abstract class ShapeLayoutBase
{
    internal abstract taf GetCurrentFrame();

    internal abstract GroupShape4 CreateRecord(taf frame);

    internal void ApplyWrapSpacing()
    {
        // The color is read before the wrap-type check, so the frame must be non-null even when
        // nothing is inserted.
        ColorValue color = frame.ecyb().feup().dhby();
        if (frame.ecyb().WrapType != WrapType.Inline)
        {
            return;
        }
        if (color.azhc())
        {
            return;
        }
        DrawingShape drawingShape = DrawingShape.ciot(frame.ecxz());
        drawingShape.SetStroke(new ShadingEffect(color));
        GetRecords().bwow(0, drawingShape);
    }

    protected ShapeLayoutBase(ShapeBase shape)
    {
        this.shape = shape;
    }

    internal ShapeBase GetShape()
    {
        return shape;
    }

    internal taf GetFrame()
    {
        return frame;
    }

    internal void SetFrame(taf value)
    {
        frame = value;
    }

    internal GroupShape4 GetRecords()
    {
        return records;
    }

    internal void SetRecords(GroupShape4 value)
    {
        records = value;
    }

    private taf frame;

    private GroupShape4 records;

    private readonly ShapeBase shape;
}
