/// <summary>
/// Holds per-mesh drawing state for StyledElement subclasses: geometry and weight arrays, numeric
/// settings, styling bytes, and references to an owner, a transform and brushes. The accessors read
/// and write fields directly without checks. The protected constructor builds a new instance from
/// another one's values.
/// </summary>
internal abstract class MeshBase : StyledElement
{
    private float[] coordinates;

    private int flags;

    private int order;

    private string label;

    private SampleMode owner;

    private MeshTransform transform;

    private byte alpha;

    private byte mode;

    private float[] weights;

    private uint color;

    private LayerItem[] brushes;

    /// <summary>
    /// Base state is copied by the base constructor; each field here is then taken through its
    /// getter. The coordinate, weight and brush arrays are shared with the source, not cloned, so
    /// changing an element through either instance changes both.
    /// </summary>
    protected MeshBase(MeshBase a) : base(a)
    {
        this.SetCoordinates(a.GetCoordinates());
        this.SetFlags(a.GetFlags());
        this.SetOrder(a.GetOrder());
        this.SetLabel(a.GetLabel());
        this.SetTransform(a.GetTransform());
        this.SetAlpha(a.GetAlpha());
        this.SetMode(a.GetMode());
        this.SetWeights(a.GetWeights());
        this.SetColor(a.GetColor());
        this.SetBrushes(a.GetBrushes());
        this.SetOwner(a.GetOwner());
    }

    internal float[] GetCoordinates()
    {
        return coordinates;
    }

    /// <summary>
    /// Keeps the caller's array itself, so later writes by the caller show through this mesh.
    /// </summary>
    internal void SetCoordinates(float[] a)
    {
        coordinates = a;
    }

    internal int GetFlags()
    {
        return flags;
    }

    internal void SetFlags(int a)
    {
        flags = a;
    }

    internal int GetOrder()
    {
        return order;
    }

    internal void SetOrder(int a)
    {
        order = a;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string a)
    {
        label = a;
    }

    internal SampleMode GetOwner()
    {
        return owner;
    }

    internal void SetOwner(SampleMode a)
    {
        owner = a;
    }

    internal MeshTransform GetTransform()
    {
        return transform;
    }

    internal void SetTransform(MeshTransform a)
    {
        transform = a;
    }

    internal byte GetAlpha()
    {
        return alpha;
    }

    internal void SetAlpha(byte a)
    {
        alpha = a;
    }

    internal byte GetMode()
    {
        return mode;
    }

    internal void SetMode(byte a)
    {
        mode = a;
    }

    internal float[] GetWeights()
    {
        return weights;
    }

    /// <summary>
    /// Like the coordinates, the array is stored by reference with no length check against the
    /// coordinates.
    /// </summary>
    internal void SetWeights(float[] a)
    {
        weights = a;
    }

    internal uint GetColor()
    {
        return color;
    }

    internal void SetColor(uint a)
    {
        color = a;
    }

    internal LayerItem[] GetBrushes()
    {
        return brushes;
    }

    /// <summary>
    /// Stored by reference; a null array is accepted as is.
    /// </summary>
    internal void SetBrushes(LayerItem[] a)
    {
        brushes = a;
    }
}
