/*
 * Wraps an EllipticCurvePoint, taken directly or built from encoded bytes, and exposes its
 * encoding as binary PDF content.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Rendering;

internal sealed class ContentWrapper : AsnEncodable
{
    private readonly EllipticCurvePoint source;

    public ContentWrapper(EllipticCurvePoint tocEntry)
    {
        this.source = tocEntry;
    }

    public ContentWrapper(FormatBase docTOC, DerOctets2 newTocPage)
    {
        // The new page is encoded first, and docTOC builds the stored point from those bytes.
        this.source = docTOC.Build(newTocPage.GetEncoded());
    }

    public EllipticCurvePoint GetContentSource()
    {
        return this.source;
    }

    public override PdfObject GetContent()
    {
        return new BinaryPartWriter(this.source.GetEncoded());
    }
}
