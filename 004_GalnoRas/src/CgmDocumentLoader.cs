/*
 * Loads the source as a CGM drawing with default CGM load options, keeps the result in brsu, and
 * reports CGM-specific document information built from inherited values.
 */
using DraneZo;

internal sealed class CgmDocumentLoader : PdfPageStamper
{
    public override void LoadDocument()
    {
        CgmLoadOptions cgmLoadOptions = new CgmLoadOptions();
        brsu = LoaderFactory2.LoadCadWithOptions(__nf535f5d83734048b6c50da68(), cgmLoadOptions);
    }

    public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo()
    {
        return new GalnoRas.Conversion.Contracts.CgmDocumentInfo(brsy(), __nb889c596640aff37eda92552(), __nec4a2e58203853ced1825109());
    }
}
