/// <summary>
/// Buffers bytes in a private memory stream through an fo writer built over it; c hands that writer
/// and g's byte count to MXa.b, and f copies bytes 0 to g into another fo.
/// </summary>
internal class NWa
{
    private fo writer;

    private readonly System.IO.MemoryStream stream;

    internal NWa()
    {
        this.stream = new System.IO.MemoryStream();
        this.SetWriter(new fo(this.stream));
    }

    internal void c()
    {
        MXa.b(this.d(), this.g());
    }

    internal fo d()
    {
        return this.writer;
    }

    private void SetWriter(fo writer)
    {
        this.writer = writer;
    }

    internal void f(fo target)
    {
        target.j(this.stream.GetBuffer(), 0, this.g());
    }

    internal int g()
    {
        return (int)this.stream.Length;
    }
}
