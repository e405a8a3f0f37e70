/*
 * Holds the parse state of a Collada faces element: transform content, material binding, curves,
 * surfaces, a depth value and an orientation. Each is exposed through a plain get/set pair for the
 * holder interfaces the class implements. CreateHandler supplies the processor for the element.
 */
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class FaceElementState : ElementHolder, IPayloadHolder, IBindMaterialHolder, CurveSet, ISurfaceHolder, IDepthTracker, IOrientationSource
{
    /// <summary>
    /// content
    /// </summary>
    private Matrix4 _content;

    /// <summary>
    /// bind material
    /// </summary>
    private BindMaterial _bindMaterial;

    /// <summary>
    /// curves
    /// </summary>
    private Curves _curves;

    /// <summary>
    /// surfaces
    /// </summary>
    private Surfaces _surfaces;

    /// <summary>
    /// depth
    /// </summary>
    private int _depth;

    /// <summary>
    /// orientation of the surface and element type
    /// </summary>
    private OrientationTypes _orientationTypes;

    /// <summary>
    /// Initializes a new instance of the <see cref="FaceElementState" /> class.
    /// </summary>
    /// <param name="source">source</param>
    internal FaceElementState(Faces source)
        : base(source)
    {
        // Depth starts at -1 instead of the field default of 0 and stays there until a caller sets
        // it.
        SetDepth(-1);
    }

    public Matrix4 GetContent()
    {
        return _content;
    }

    /// <summary>
    /// Setters store the given reference as-is, with no null check.
    /// </summary>
    public void SetContent(Matrix4 value)
    {
        _content = value;
    }

    public BindMaterial GetBindMaterial()
    {
        return _bindMaterial;
    }

    public void SetBindMaterial(BindMaterial value)
    {
        _bindMaterial = value;
    }

    public Curves GetCurves()
    {
        return _curves;
    }

    public void SetCurves(Curves value)
    {
        _curves = value;
    }

    public Surfaces GetSurfaces()
    {
        return _surfaces;
    }

    public void SetSurfaces(Surfaces value)
    {
        _surfaces = value;
    }

    public int GetDepth()
    {
        return _depth;
    }

    public void SetDepth(int value)
    {
        _depth = value;
    }

    public OrientationTypes GetOrientation()
    {
        return _orientationTypes;
    }

    public void SetOrientation(OrientationTypes value)
    {
        _orientationTypes = value;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        // Every call returns a new FaceSurfaceProcessor, and nothing is cached.
        return new FaceSurfaceProcessor();
    }
}
