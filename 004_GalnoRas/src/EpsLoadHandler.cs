/// <summary>
/// Loads an EPS image, enlarges it to 1920×1200 when it is smaller in both dimensions, and builds
/// document info for the loaded content.
/// </summary>
internal sealed class EpsLoadHandler : ImageFrameSource
{
    public override void Load()
    {
        // The cast fails with an InvalidCastException if the factory returns any image type other
        // than EpsImage.
        SelneNo.FileFormats.Eps.EpsImage image = (SelneNo.FileFormats.Eps.EpsImage)LoaderFactory2.LoadImage(__nf535f5d83734048b6c50da68());
        // The resize needs both limits to hold: an 800×600 image becomes 1920×1200, while a
        // 2000×600 image is kept as loaded.
        if (image.Width < 1920)
        {
            if (image.Height < 1200)
            {
                image.Resize(1920, 1200);
            }
        }
        brsu = image;
    }
    public override GalnoRas.Conversion.Contracts.IDocumentInfo DocumentInfo
    {
        get
        {
            SelneNo.Image image = brsy();
            GalnoRas.Conversion.FileTypes.FileType fileType = __nb889c596640aff37eda92552();
            return new GalnoRas.Conversion.Contracts.EpsDocumentInfo(image, fileType, __nec4a2e58203853ced1825109());
        }
    }
}
