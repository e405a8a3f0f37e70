/// <summary>
/// Abstract RCS subtype whose constructor passes the document and name on unchanged.
/// </summary>
internal abstract class PCS : RCS
{
    protected PCS(ZenbeMex.Document document, string name)
        : base(document, name)
    {
    }
}
