/*
 * Builds an ordered list of shape operations. Each constructor and method appends one wrapper
 * object to a NotifyingList through AddAndNotify instead of computing geometry, so the order of
 * calls becomes the order of entries. Integer Rectangle overloads cast to RectangleF and use the
 * same wrapper as the float ones. GraphicGroup arguments contribute their path data, and
 * ShapeBuilder arguments contribute what their GetContents returns. ToShapeArray exposes the
 * entries, and the owner accessors read or replace the list's Changed visitor.
 */
using System;

[Serializable()]
internal sealed partial class ShapeBuilder
{
    /// <summary>
    /// Receives every operation in call order. Because it is readonly, the reference never changes;
    /// only the reset methods empty it.
    /// </summary>
    private readonly NotifyingList contents = new NotifyingList();

    public ShapeBuilder()
    {
    }

    /// <summary>
    /// Starts the list with one rectangle entry, whereas the parameterless constructor leaves it
    /// empty.
    /// </summary>
    public ShapeBuilder(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new SerializedRectangle(rectangle));
    }

    public ShapeBuilder(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new SerializedRectangle((ZenviNor.RectangleF) rectangle));
    }

    /// <summary>
    /// Throws on null before anything is added; otherwise the group's path data becomes the first
    /// entry.
    /// </summary>
    public ShapeBuilder(GraphicGroup group)
    {
        if (group == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744966));

        contents.AddAndNotify(new SerializedHolder(group.GetPathData()));
    }

    /// <summary>
    /// Returns the entries as an array in list order.
    /// </summary>
    internal ContentBase[] ToShapeArray()
    {
        return contents.ToArray();
    }

    /// <summary>
    /// The owner is the list's Changed value, so these two methods read and replace that value on
    /// the list.
    /// </summary>
    internal Visitor GetShapeOwner()
    {
        return contents.Changed;
    }

    internal void SetShapeOwner(Visitor owner)
    {
        contents.Changed = owner;
    }

    /// <summary>
    /// Clear runs first, so after either reset the list holds exactly one entry, whatever was added
    /// before.
    /// </summary>
    public void ResetToDefault()
    {
        contents.Clear();
        contents.AddAndNotify(new UnsupportedValue());
    }

    public void ResetToAlternate()
    {
        contents.Clear();
        contents.AddAndNotify(new NotImplementedStub());
    }

    /// <summary>
    /// The Append, Insert, AddClip, AddMask and AddExclusion families each wrap their argument in a
    /// different type. All of them add through AddAndNotify, so the wrapper type is what tells the
    /// entries apart.
    /// </summary>
    public void AppendRectangle(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new BoxedRectangle(rectangle));
    }

    public void AppendRectangle(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new BoxedRectangle((ZenviNor.RectangleF) rectangle));
    }

    public void AppendPath(GraphicGroup group)
    {
        if (group == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923745009));

        contents.AddAndNotify(new WrappedValue4(group.GetPathData()));
    }

    /// <summary>
    /// The new entry wraps what shape.GetContents returns, not this builder's own list.
    /// </summary>
    public void AppendShape(ShapeBuilder shape)
    {
        if (shape == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923745004));

        contents.AddAndNotify(new WrappedReference(shape.GetContents()));
    }

    public void InsertRectangle(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new SerializableRectangle(rectangle));
    }

    public void InsertRectangle(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new SerializableRectangle((ZenviNor.RectangleF) rectangle));
    }

    public void InsertPath(GraphicGroup group)
    {
        if (group == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744999));

        contents.AddAndNotify(new ValueHolder4(group.GetPathData()));
    }

    public void InsertShape(ShapeBuilder shape)
    {
        if (shape == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744530));

        contents.AddAndNotify(new ShapeInsert(shape.GetContents()));
    }

    public void AddClip(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new RectangleFValue(rectangle));
    }

    public void AddClip(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new RectangleFValue((ZenviNor.RectangleF) rectangle));
    }

    public void AddClipPath(GraphicGroup group)
    {
        if (group == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744525));

        contents.AddAndNotify(new ValueWrapper6(group.GetPathData()));
    }

    public void AddClipShape(ShapeBuilder shape)
    {
        if (shape == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744520));

        contents.AddAndNotify(new SerializedHolder2(shape.GetContents()));
    }

    public void AddMask(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new SerializedRectangle2(rectangle));
    }

    public void AddMask(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new SerializedRectangle2((ZenviNor.RectangleF) rectangle));
    }

    public void AddMaskPath(GraphicGroup group)
    {
        contents.AddAndNotify(new SerializableWrapper(group.GetPathData()));
    }

    public void AddMaskShape(ShapeBuilder shape)
    {
        contents.AddAndNotify(new ShapeMask(shape.GetContents()));
    }

    public void AddExclusion(ZenviNor.RectangleF rectangle)
    {
        contents.AddAndNotify(new RectangleFHolder(rectangle));
    }

    public void AddExclusion(ZenviNor.Rectangle rectangle)
    {
        contents.AddAndNotify(new RectangleFHolder((ZenviNor.RectangleF) rectangle));
    }

    public void AddExclusionPath(GraphicGroup group)
    {
        if (group == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744563));

        contents.AddAndNotify(new ObjectWrapper3(group.GetPathData()));
    }

    public void AddExclusionShape(ShapeBuilder shape)
    {
        if (shape == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744558));

        contents.AddAndNotify(new ObjectReference2(shape.GetContents()));
    }

    /// <summary>
    /// Builds a matrix with M11 and M22 of 1, M12 and M21 of 0, and offsets dx and dy. For example,
    /// Translate(3, 4) gives offsets 3 and 4 with no scaling or shear.
    /// </summary>
    public void Translate(float dx, float dy)
    {
        ApplyTransform(new AffineMatrix7(1f, 0f, 0f, 1f, dx, dy));
    }

    /// <summary>
    /// The int offsets convert implicitly to float for the matrix.
    /// </summary>
    public void Translate(int dx, int dy)
    {
        ApplyTransform(new AffineMatrix7(1f, 0f, 0f, 1f, dx, dy));
    }

    /// <summary>
    /// Throws on null; otherwise stores a new matrix built from the argument's six components, so
    /// the entry does not hold the caller's matrix object.
    /// </summary>
    public void ApplyTransform(AffineMatrix7 matrix)
    {
        if (matrix == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923744601));

        contents.AddAndNotify(new OwnerLink(new AffineMatrix7(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetOffsetX(), matrix.GetOffsetY())));
    }

    /// <summary>
    /// Each Contains overload only turns its arguments into a PointF or a RectangleF and forwards
    /// them, with or without the recorder.
    /// </summary>
    public bool Contains(float x, float y)
    {
        return Contains(new ZenviNor.PointF(x, y));
    }

    public bool Contains(float x, float y, CommandRecorder recorder)
    {
        return Contains(new ZenviNor.PointF(x, y), recorder);
    }

    public bool Contains(float x, float y, float width, float height)
    {
        return Contains(new ZenviNor.RectangleF(x, y, width, height));
    }

    public bool Contains(float x, float y, float width, float height, CommandRecorder recorder)
    {
        return Contains(new ZenviNor.RectangleF(x, y, width, height), recorder);
    }

    public bool Contains(int x, int y, CommandRecorder recorder)
    {
        return Contains(new ZenviNor.PointF(x, y), recorder);
    }

    /// <summary>
    /// Point and Rectangle values are cast to their float forms before forwarding.
    /// </summary>
    public bool Contains(ZenviNor.Point point)
    {
        return Contains((ZenviNor.PointF) point);
    }

    public bool Contains(ZenviNor.Point point, CommandRecorder recorder)
    {
        return Contains((ZenviNor.PointF) point, recorder);
    }

    public bool Contains(int x, int y, int width, int height)
    {
        return Contains(new ZenviNor.RectangleF(x, y, width, height));
    }

    public bool Contains(ZenviNor.Rectangle rectangle)
    {
        return Contains((ZenviNor.RectangleF) rectangle);
    }

    public bool Contains(int x, int y, int width, int height, CommandRecorder recorder)
    {
        return Contains(new ZenviNor.RectangleF(x, y, width, height), recorder);
    }

    public bool Contains(ZenviNor.Rectangle rectangle, CommandRecorder recorder)
    {
        return Contains((ZenviNor.RectangleF) rectangle, recorder);
    }
}
