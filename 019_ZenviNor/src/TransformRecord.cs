/*
 * Serializable record of a transform between two graphic groups. Its direction and scale are set
 * by the constructor, and its pivot and offset are set afterwards; every field has a plain getter
 * and setter.
 */
using System;

[Serializable]
internal sealed class TransformRecord
{
    private GraphicGroup start;

    private GraphicGroup end;

    private ItemKind direction;

    private float scale;

    /// <summary>
    /// The constructor does not set pivot or offset, so both keep their type's default value until
    /// a setter is called.
    /// </summary>
    private Anchor pivot;

    private float offset;

    /// <summary>
    /// Both groups are stored exactly as given, with no null check.
    /// </summary>
    public TransformRecord(GraphicGroup start, GraphicGroup end, ItemKind direction, float scale)
    {
        this.start = start;
        this.end = end;
        this.direction = direction;
        this.scale = scale;
    }

    public GraphicGroup GetStart()
    {
        return start;
    }

    public void SetStart(GraphicGroup value)
    {
        start = value;
    }

    public GraphicGroup GetEnd()
    {
        return end;
    }

    public void SetEnd(GraphicGroup value)
    {
        end = value;
    }

    public Anchor GetPivot()
    {
        return pivot;
    }

    public void SetPivot(Anchor value)
    {
        pivot = value;
    }

    public ItemKind GetDirection()
    {
        return direction;
    }

    public void SetDirection(ItemKind value)
    {
        direction = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public float GetOffset()
    {
        return offset;
    }

    public void SetOffset(float value)
    {
        offset = value;
    }
}
