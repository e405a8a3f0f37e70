/// <summary>
/// Applies one license stream to five License classes in turn, seeking back to the start after each
/// call so that the next SetLicense reads from the beginning; the stream must therefore support
/// seeking.
/// </summary>
internal static class LicenseLoader
{
    internal static void ApplyLicenses(System.IO.Stream stream)
    {
        new DraneZo.License().SetLicense(stream);
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        new SelneNo.License().SetLicense(stream);
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        new ZenbeMex.License().SetLicense(stream);
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        new Aspose.Cells.License().SetLicense(stream);
        stream.Seek(0, System.IO.SeekOrigin.Begin);

        new Aspose.Slides.License().SetLicense(stream);
    }
}
