/*
 * Holds state for a Wires element: a matrix, curves, a depth, an orientation, a color and a
 * transform, each with plain get and set access and no checks. CreateHandler supplies a
 * WireProcessor to read the element.
 */
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class WireElementState : ElementHolder, IPayloadHolder, IContextProvider, CurveSet, IAxisMapper, IDepthTracker, IOrientationSource
{
    private Matrix4 content;
    private Curves curves;
    private int depth;
    private OrientationTypes orientation;
    private ArgbColor3 context;
    private IColladaTransform mapping;

    /// <summary>
    ///     Initializes a new instance of the <see cref="WireElementState" /> class.
    /// </summary>
    internal WireElementState(Wires wires)
        : base(wires)
    {
        // Depth is -1 until SetDepth is called; the other fields keep their default null or zero
        // values.
        this.SetDepth(-1);
    }

    public Matrix4 GetContent()
    {
        return this.content;
    }

    public void SetContent(Matrix4 value)
    {
        this.content = value;
    }

    public Curves GetCurves()
    {
        return this.curves;
    }

    public void SetCurves(Curves value)
    {
        this.curves = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public OrientationTypes GetOrientation()
    {
        return this.orientation;
    }

    public void SetOrientation(OrientationTypes value)
    {
        this.orientation = value;
    }

    public ArgbColor3 GetContext()
    {
        return this.context;
    }

    public void SetContext(ArgbColor3 value)
    {
        this.context = value;
    }

    public IColladaTransform GetMapping()
    {
        return this.mapping;
    }

    public void SetMapping(IColladaTransform value)
    {
        this.mapping = value;
    }

    /// <summary>
    /// Ignores both arguments and leaves the vector unchanged.
    /// </summary>
    public void Apply(PointSequence3 vector, OrientationTypes orientation)
    {
    }

    internal override ColladaReaderBase CreateHandler()
    {
        // Returns a new handler on each call, so no handler is shared between calls.
        return new WireProcessor();
    }
}
