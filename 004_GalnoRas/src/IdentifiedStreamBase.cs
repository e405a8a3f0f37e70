/// <summary>
/// Pairs an integer id, fixed at construction, with a replaceable stream. A null stream passed to
/// the constructor becomes an empty MemoryStream, so GetStream starts out non-null, although
/// SetStream later accepts null as given.
/// </summary>
internal abstract class IdentifiedStreamBase
{
    private readonly int _origin;

    private System.IO.Stream _stream;

    protected IdentifiedStreamBase(int origin, System.IO.Stream stream)
    {
        _origin = origin;
        if (stream != null)
        {
            SetStream(stream);
        }
        else
        {
            SetStream((System.IO.Stream)new System.IO.MemoryStream());
        }
    }

    public int GetId()
    {
        return _origin;
    }

    public System.IO.Stream GetStream()
    {
        return _stream;
    }

    public void SetStream(System.IO.Stream stream)
    {
        _stream = stream;
    }
}
