/*
 * Wraps a Pen4 together with a ManagedResource and keeps the two in step. Each constructor builds
 * one from the other: either a pen from the resource's handle, or a ResourceHandle from a color.
 * SetPen and SetMatrix refresh both sides together. Nearly every other accessor forwards straight
 * to the pen, so most state lives there. The two LineStyleContainer fields are the only extra
 * state, and setting either one also pushes its geometry into the pen as an arrow.
 */
using System;

internal sealed partial class TransformHolder : ICloneable, IDisposable
{
    /// <summary>
    /// Holds the drawing state. Most getters and setters below read or write it directly instead of
    /// keeping copies here.
    /// </summary>
    private Pen4 pen;

    /// <summary>
    /// Mirrors the pen's source. The constructors, SetPen and SetMatrix keep it consistent with
    /// what the pen was built from, and Dispose releases it.
    /// </summary>
    private ManagedResource resource;

    /// <summary>
    /// Last container passed to SetRedChannel. Its geometry became the pen's end arrow.
    /// </summary>
    private LineStyleContainer redChannel;

    /// <summary>
    /// Last container passed to SetGreenChannel. Its geometry became the pen's start arrow.
    /// </summary>
    private LineStyleContainer greenChannel;

    /// <summary>
    /// Keeps the given resource object itself and builds the pen from its handle, so a later
    /// Dispose disposes this same object.
    /// </summary>
    public TransformHolder(ManagedResource size)
    {
        resource = size;
        pen = new Pen4(size.GetHandle());
    }

    /// <summary>
    /// The resource is a new ResourceHandle over the color, and the pen is built from the same
    /// color, so both sides describe one color.
    /// </summary>
    public TransformHolder(Color2 color)
    {
        resource = new ResourceHandle(color);
        pen = new Pen4(color);
    }

    public TransformHolder(ManagedResource size, float aspectRatio)
    {
        resource = size;
        pen = new Pen4(size.GetHandle(), aspectRatio);
    }

    public TransformHolder(Color2 color, float aspectRatio)
    {
        resource = new ResourceHandle(color);
        pen = new Pen4(color, aspectRatio);
    }

    /// <summary>
    /// Adopts the given pen itself and derives the resource from the color that the pen resolves
    /// to.
    /// </summary>
    public TransformHolder(Pen4 options)
    {
        pen = options;
        resource = new ResourceHandle(pen.ResolvePath());
    }

    public Pen4 GetPath()
    {
        return pen;
    }

    public LineJoin3 GetStartPoint()
    {
        return pen.GetBrush();
    }

    public void SetStartPoint(LineJoin3 value)
    {
        pen.SetBrush(value);
    }

    public ManagedResource GetPen()
    {
        return resource;
    }

    /// <summary>
    /// Stores the new resource and repoints the pen's source at its handle, so the pen draws from
    /// the same resource this holder reports.
    /// </summary>
    public void SetPen(ManagedResource value)
    {
        resource = value;
        pen.SetSource(value.GetHandle());
    }

    public Color2 GetMatrix()
    {
        return pen.ResolvePath();
    }

    /// <summary>
    /// Works like SetPen for colors: the pen takes the color first, then a fresh ResourceHandle
    /// wraps the same color.
    /// </summary>
    public void SetMatrix(Color2 value)
    {
        pen.SetSourcePath(value);
        resource = new ResourceHandle(value);
    }

    public float[] GetElements()
    {
        return pen.GetCompoundArray();
    }

    public void SetElements(float[] value)
    {
        pen.SetCompoundArray(value);
    }

    public LineStyleContainer GetRedChannel()
    {
        return redChannel;
    }

    /// <summary>
    /// The value must not be null, since its geometry is read to set the pen's end arrow.
    /// </summary>
    public void SetRedChannel(LineStyleContainer value)
    {
        redChannel = value;
        GetPath().SetEndArrow(value.GetGeometry());
    }

    public LineStyleContainer GetGreenChannel()
    {
        return greenChannel;
    }

    /// <summary>
    /// The value must not be null, since its geometry is read to set the pen's start arrow.
    /// </summary>
    public void SetGreenChannel(LineStyleContainer value)
    {
        greenChannel = value;
        GetPath().SetStartArrow(value.GetGeometry());
    }

    public ArcStyle GetCurve()
    {
        return pen.GetDashCap();
    }

    public void SetCurve(ArcStyle value)
    {
        pen.SetDashCap(value);
    }

    public float GetGamma()
    {
        return pen.GetDashOffset();
    }

    public void SetGamma(float value)
    {
        pen.SetDashOffset(value);
    }

    public float[] GetTable()
    {
        return pen.GetDashPattern();
    }

    public void SetTable(float[] value)
    {
        pen.SetDashPattern(value);
    }

    public LineDashStyle GetInterpolation()
    {
        return pen.GetDashStyle();
    }

    public void SetInterpolation(LineDashStyle value)
    {
        pen.SetDashStyle(value);
    }

    public LineCap3 GetBounds()
    {
        return pen.GetEndCap();
    }

    public void SetBounds(LineCap3 value)
    {
        pen.SetEndCap(value);
    }

    public LineJoinStyle GetOffset()
    {
        return pen.GetLineJoin();
    }

    public void SetOffset(LineJoinStyle value)
    {
        pen.SetLineJoin(value);
    }

    public float GetWidth()
    {
        return pen.GetMiterLimit();
    }

    public void SetWidth(float value)
    {
        pen.SetMiterLimit(value);
    }

    public SizeData GetSize()
    {
        return pen.GetBrushKind();
    }

    public LineCap3 GetCorner()
    {
        return pen.GetStartCap();
    }

    public void SetCorner(LineCap3 value)
    {
        pen.SetStartCap(value);
    }

    public AffineMatrix8 GetScale()
    {
        return pen.GetGeometry();
    }

    public void SetScale(AffineMatrix8 value)
    {
        pen.SetGeometry(value);
    }

    public float GetRadius()
    {
        return pen.GetWidth();
    }

    public void SetRadius(float value)
    {
        pen.SetWidth(value);
    }

    public void SetRotation(AffineMatrix8 value)
    {
        pen.AddPath(value);
    }

    public void SetRotation(AffineMatrix8 value, MatrixOrder order)
    {
        pen.AddPath(value, order);
    }

    public void Reset()
    {
        pen.CloseFigure();
    }

    public void Translate(float width)
    {
        pen.AddSegment(width);
    }

    public void Translate(float width, MatrixOrder order)
    {
        pen.AddSegment(width, order);
    }

    public void Scale(float width, float height)
    {
        pen.AddLine(width, height);
    }

    public void Scale(float width, float height, MatrixOrder order)
    {
        pen.AddLine(width, height, order);
    }

    public void Skew(float minSize, float maxSize)
    {
        pen.AddCurve(minSize, maxSize);
    }

    public void Skew(float minSize, float maxSize, MatrixOrder order)
    {
        pen.AddCurve(minSize, maxSize, order);
    }

    public void SetCompound(LineCap3 startCap, LineCap3 endCap, ArcStyle dashCap)
    {
        pen.SetCaps(startCap, endCap, dashCap);
    }

    /// <summary>
    /// Copies the pen and the resource through their own Clone methods, so the copy holds separate
    /// pen and resource objects.
    /// </summary>
    public object Clone()
    {
        TransformHolder clone = new TransformHolder();
        clone.pen = (Pen4)pen.Clone();
        clone.resource = (ManagedResource)resource.Clone();
        return clone;
    }

    /// <summary>
    /// Releases both the pen and the resource, including a resource the caller passed in through a
    /// constructor or SetPen.
    /// </summary>
    public void Dispose()
    {
        pen.Dispose();
        resource.Dispose();
    }

    /// <summary>
    /// Compares the pen, the resource and both channel containers with object.Equals, so a null
    /// field matches only another null field.
    /// </summary>
    private bool EqualsCore(TransformHolder other)
    {
        if (!object.Equals(pen, other.pen))
        {
            return false;
        }
        if (!object.Equals(resource, other.resource))
        {
            return false;
        }
        if (!object.Equals(GetRedChannel(), other.GetRedChannel()))
        {
            return false;
        }
        return object.Equals(GetGreenChannel(), other.GetGreenChannel());
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        return obj is TransformHolder && EqualsCore((TransformHolder)obj);
    }

    /// <summary>
    /// Combines the same four fields that Equals compares, multiplying by 397 and XOR-ing at each
    /// step. Null fields contribute 0, so equal holders produce equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        int num = ((pen != null) ? pen.GetHashCode() : 0);
        int num2 = num * 397;
        int num3 = ((resource != null) ? resource.GetHashCode() : 0);
        return ((((num2 ^ num3) * 397) ^ ((GetRedChannel() != null) ? GetRedChannel().GetHashCode() : 0)) * 397) ^ ((GetGreenChannel() != null) ? GetGreenChannel().GetHashCode() : 0);
    }
}
