[Tag]
internal partial class BindablePoint
{
    /// <summary>
    /// Used only when no binding is attached. The setters write these fields even when a binding
    /// exists.
    /// </summary>
    double storedX;
    double storedY;

    public BindablePoint(double inX, double inY)
    { storedX = inX; storedY = inY; xBinding = null; yBinding = null; }

    /// <summary>
    /// The coordinates read through DoubleProperty objects built from the group codes. storedX and
    /// storedY stay at zero until a setter or a SetXBinding or SetYBinding call writes them.
    /// </summary>
    public BindablePoint(CadGroupCode xCode, CadGroupCode yCode)
    {
        xBinding = new DoubleProperty(xCode);
        yBinding = new DoubleProperty(yCode);
    }

    public double X
    {
        get
        {
            if (xBinding == null) return storedX;
            // When bound, the getter reads the binding and ignores storedX.
            return (double)xBinding.Value;
        }
        set
        {
            storedX = value;
            if (xBinding != null) xBinding.Value = value;
        }
    }
    public double Y
    {
        get
        {
            if (yBinding == null) return storedY;
            return (double)yBinding.Value;
        }
        set
        {
            storedY = value;
            if (yBinding != null) yBinding.Value = value;
        }
    }

    internal DoubleProperty GetXBinding()
    {
        return xBinding;
    }
    internal void SetXBinding(DoubleProperty binding)
    {
        xBinding = binding;
        // binding must be non-null. Its current value is copied into storedX.
        storedX = (double)xBinding.Value;
    }
    internal DoubleProperty GetYBinding()
    {
        return yBinding;
    }
    internal void SetYBinding(DoubleProperty binding)
    {
        yBinding = binding;
        storedY = (double)yBinding.Value;
    }
    public double DistanceTo(BindablePoint other)
    {
        double dx = X - other.X;
        double dy = Y - other.Y;
        // Euclidean distance. For example, (0, 0) to (3, 4) gives 5.
        return System.Math.Sqrt(dx * dx + dy * dy);
    }
    public PointD3 ToPoint()
    {
        return new PointD3(X, Y);
    }

    /// <summary>
    /// A null node, or any node that is neither type, yields null.
    /// </summary>
    internal static BindablePoint FromObject(ITextStyleNode node)
    {
        if (node is VertexDefinition)
            return (node as VertexDefinition).GetPoint();
        else if (node is PointNode)
            return (node as PointNode).GetPoint();
        return null;
    }

    internal virtual void SaveTo(
        string name, DxfObject target)
    {
        // Both bindings are added under the same name, then the stored coordinates are reset to
        // zero.
        target.AddEntry(name, xBinding);
        target.AddEntry(name, yBinding);
        storedX = 0;
        storedY = 0;
    }

    internal virtual void LoadFrom(string name, DxfObject target)
    {
        // Removes both bindings under name from target. No coordinate value is read back here.
        target.RemoveEntry(name, xBinding);
        target.RemoveEntry(name, yBinding);
    }
}
