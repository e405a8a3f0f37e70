/// <summary>
/// Wraps a Collada Edges element and passes it to the base class. It holds per-element state
/// through get/set pairs: a content matrix, curves, depth, orientation, a context colour and a
/// transform mapping. Apply hands points to the mapping only when the mapping is a BoneSet.
/// CreateHandler supplies the reader that processes the element.
/// </summary>
internal sealed class ColladaEdgeAdapter : ElementHolder, IPayloadHolder, IContextProvider, CurveSet, IAxisMapper, IDepthTracker, IOrientationSource
{
    private Matrix4 content;
    private ZenviNor.FileFormats.Collada.FileParser.Elements.Curves curves;
    private int depth;
    private ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientation;
    private ArgbColor3 context;
    private IColladaTransform mapping;

    internal ColladaEdgeAdapter(ZenviNor.FileFormats.Collada.FileParser.Elements.Edges edges)
        : base(edges)
    {
        // Depth starts at -1 rather than 0, until a caller sets a real depth.
        SetDepth(-1);
    }

    public Matrix4 GetContent()
    {
        return content;
    }

    public void SetContent(Matrix4 value)
    {
        content = value;
    }

    public ZenviNor.FileFormats.Collada.FileParser.Elements.Curves GetCurves()
    {
        return curves;
    }

    public void SetCurves(ZenviNor.FileFormats.Collada.FileParser.Elements.Curves value)
    {
        curves = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public ZenviNor.FileFormats.Collada.FileParser.OrientationTypes GetOrientation()
    {
        return orientation;
    }

    public void SetOrientation(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes value)
    {
        orientation = value;
    }

    public ArgbColor3 GetContext()
    {
        return context;
    }

    public void SetContext(ArgbColor3 value)
    {
        context = value;
    }

    public IColladaTransform GetMapping()
    {
        return mapping;
    }

    public void SetMapping(IColladaTransform value)
    {
        mapping = value;
    }

    /// <summary>
    /// Does nothing when no mapping is set or when the mapping is not a BoneSet; otherwise the
    /// BoneSet transforms the points toward targetOrientation.
    /// </summary>
    public void Apply(PointSequence3 points, ZenviNor.FileFormats.Collada.FileParser.OrientationTypes targetOrientation)
    {
        BoneSet bones = GetMapping() as BoneSet;
        if (bones == null)
        {
            return;
        }

        bones.Apply(points, targetOrientation);
    }

    /// <summary>
    /// Returns a new EdgeCurveProcessor on each call, so handlers never share state.
    /// </summary>
    internal override ColladaReaderBase CreateHandler()
    {
        return new EdgeCurveProcessor();
    }
}
