/// <summary>
/// Renderer on an IChangeTypeHolder2 holding page number and count, integer width and height,
/// settable CompareOptions and IDictionaryHolder surface, an output byte array, an empty flag and
/// file format; RenderWith takes another renderer, options and an int and returns a byte.
/// </summary>
internal interface IDocumentRenderer : IChangeTypeHolder2
{
    byte RenderWith(IDocumentRenderer p0, GalnoRas.Comparison.Options.CompareOptions p1, int p2);

    int PageNumber();

    int PageCount();

    GalnoRas.Comparison.Options.CompareOptions Options();

    void SetOptions(GalnoRas.Comparison.Options.CompareOptions p0);

    byte[] Output();

    int Width();

    int Height();

    IDictionaryHolder Surface();

    void SetSurface(IDictionaryHolder p0);

    bool IsEmpty();

    SelneNo.FileFormat Format();
}
