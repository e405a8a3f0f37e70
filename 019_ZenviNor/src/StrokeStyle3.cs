/*
 * Holds a group of stroke settings together with a source object and a path object. Kind and
 * colour queries depend on the runtime type of the source. The move, line, extend, append and
 * clear calls all forward to the path object, so edits land in the same instance that GetPath
 * returns until SetPath replaces it.
 */
using System;
using ZenviNor;

[Serializable]
internal sealed class StrokeStyle3 : SerializableFloat
{
    private ScalarBase source;

    private float scale;

    private ItemKind fillBrush;

    private ItemKind strokeBrush;

    private Alignment2 pattern;

    private Anchor cap;

    private TransformRecord join;

    private TransformRecord miter;

    /// <summary>
    /// Starts at 10 unless SetMiterLimit changes it; no range is enforced.
    /// </summary>
    private float miterLimit = 10f;

    private Unit2 alignment;

    /// <summary>
    /// Created up front and guarded by SetPath, so it is never null.
    /// </summary>
    private AffineMatrix7 path = new AffineMatrix7();

    private Flags2 transform;

    private float offset;

    /// <summary>
    /// Null until SetLengths is called; after that it always holds at least one element.
    /// </summary>
    private float[] lengths;

    /// <summary>
    /// Defaults to a single weight of 1. Unlike lengths, the setter accepts null or empty arrays.
    /// </summary>
    private float[] weights = new float[1]
    {
        1f
    };

    /// <summary>
    /// Only source and scale are set here; every other field keeps its initial value.
    /// </summary>
    public StrokeStyle3(ScalarBase source, float scale)
    {
        this.source = source;
        this.scale = scale;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public ItemKind GetFillBrush()
    {
        return fillBrush;
    }

    public void SetFillBrush(ItemKind value)
    {
        fillBrush = value;
    }

    public ItemKind GetStrokeBrush()
    {
        return strokeBrush;
    }

    public void SetStrokeBrush(ItemKind value)
    {
        strokeBrush = value;
    }

    public Alignment2 GetPattern()
    {
        return pattern;
    }

    public void SetPattern(Alignment2 value)
    {
        pattern = value;
    }

    public Anchor GetCap()
    {
        return cap;
    }

    public void SetCap(Anchor value)
    {
        cap = value;
    }

    public TransformRecord GetJoin()
    {
        return join;
    }

    public void SetJoin(TransformRecord value)
    {
        join = value;
    }

    public TransformRecord GetMiter()
    {
        return miter;
    }

    public void SetMiter(TransformRecord value)
    {
        miter = value;
    }

    public float GetMiterLimit()
    {
        return miterLimit;
    }

    public void SetMiterLimit(float value)
    {
        miterLimit = value;
    }

    public Unit2 GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(Unit2 value)
    {
        alignment = value;
    }

    public AffineMatrix7 GetPath()
    {
        return path;
    }

    public void SetPath(AffineMatrix7 value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923745799));
        }
        path = value;
    }

    /// <summary>
    /// Tests the source type in a fixed order and returns the first match, so a source that passes
    /// several checks maps to the earliest one. Any other source, including null, gives 0.
    /// </summary>
    public tnp GetKind()
    {
        if (source is MaterialStyle)
        {
            return (tnp)1;
        }
        if (source is RotatableShape2)
        {
            return (tnp)4;
        }
        if (source is PointCurveBase)
        {
            return (tnp)3;
        }
        if (source is ClippedRegion)
        {
            return (tnp)2;
        }
        return (tnp)0;
    }

    /// <summary>
    /// Works only when the source is a ColorWrapper, and reads that wrapper's fill colour; any
    /// other source, including null, throws NotImplementedException.
    /// </summary>
    public Color GetColor()
    {
        ColorWrapper wrapper = source as ColorWrapper;
        if (wrapper != null)
        {
            return wrapper.GetFillColor();
        }
        throw new NotImplementedException(ResourceStrings2.GetString(-923745842));
    }

    /// <summary>
    /// Follows the same rule as GetColor; the fill colour is written through the wrapper, so the
    /// change shows on the shared source object.
    /// </summary>
    public void SetColor(Color value)
    {
        ColorWrapper wrapper = source as ColorWrapper;
        if (wrapper != null)
        {
            wrapper.SetFillColor(value);
            return;
        }
        throw new NotImplementedException(ResourceStrings2.GetString(-923745917));
    }

    public ScalarBase GetSource()
    {
        return source;
    }

    public void SetSource(ScalarBase value)
    {
        source = value;
    }

    public Flags2 GetTransform()
    {
        return transform;
    }

    public void SetTransform(Flags2 value)
    {
        transform = value;
    }

    public float GetOffset()
    {
        return offset;
    }

    public void SetOffset(float value)
    {
        offset = value;
    }

    public float[] GetLengths()
    {
        return lengths;
    }

    public void SetLengths(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923745925));
        }
        if (value.Length == 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923745984));
        }
        lengths = value;
    }

    public float[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(float[] value)
    {
        weights = value;
    }

    /// <summary>
    /// Sets the fill brush, stroke brush and pattern in one call and leaves the other fields
    /// untouched.
    /// </summary>
    public void Configure(ItemKind fill, ItemKind stroke, Alignment2 patternValue)
    {
        fillBrush = fill;
        strokeBrush = stroke;
        pattern = patternValue;
    }

    /// <summary>
    /// The path field itself is not replaced, so references already obtained from GetPath act on
    /// the same object.
    /// </summary>
    public void ClearPath()
    {
        path.esrk();
    }

    public void AppendPath(AffineMatrix7 other)
    {
        path.esrh(other);
    }

    /// <summary>
    /// Each mode overload passes its InsertMode through unchanged, while the plain overloads leave
    /// that choice to the path object.
    /// </summary>
    public void AppendPath(AffineMatrix7 other, InsertMode mode)
    {
        path.esrh(other, mode);
    }

    public void MoveTo(float x, float y)
    {
        path.esrg(x, y);
    }

    public void MoveTo(float x, float y, InsertMode mode)
    {
        path.esrg(x, y, mode);
    }

    public void LineTo(float x, float y)
    {
        path.esrf(x, y);
    }

    public void LineTo(float x, float y, InsertMode mode)
    {
        path.esrf(x, y, mode);
    }

    public void Extend(float amount)
    {
        path.esri(amount);
    }

    public void Extend(float amount, InsertMode mode)
    {
        path.esri(amount, mode);
    }
}
