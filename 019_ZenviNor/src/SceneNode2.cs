/// <summary>
/// Holds a key, a session and a report context set at construction, plus a settable sample array
/// and a link to another node that GetParent and SetParent read and write. Both source methods
/// return the key's Owner() result.
/// </summary>
internal class SceneNode2
{
    private double[] _object2;

    private CaseInsensitiveKey _object1;

    private ReportContext _vp;

    private SceneNode2 _next;

    private DocumentSession _object3;

    /// <summary>
    /// constructor for the class
    /// </summary>
    public SceneNode2(CaseInsensitiveKey object1, DocumentSession object3, ReportContext vp)
    {
        _object1 = object1;
        _vp = vp;
        _object3 = object3;
    }

    public virtual StreamSourceBase CreateSource()
    {
        return _object1.Owner();
    }

    public virtual StreamSourceBase CreateSourceAt(int key)
    {
        // The key argument is ignored, so this returns the same as CreateSource.
        return _object1.Owner();
    }

    public ReportContext GetOptions()
    {
        return _vp;
    }

    public DocumentSession GetContext()
    {
        return _object3;
    }

    /// <summary>
    /// get the double array
    /// </summary>
    /// <returns></returns>
    public double[] GetSamples()
    {
        // Null until SetSamples is called; the stored array itself is returned.
        return _object2;
    }

    /// <summary>
    /// set the double vector 
    /// </summary>
    /// <param name="d2"></param>
    public void SetSamples(double[] d2)
    {
        _object2 = d2;
    }

    internal SceneNode2 GetParent()
    {
        return _next;
    }

    internal void SetParent(SceneNode2 value)
    {
        _next = value;
    }
}
