/*
 * Describes the JPEG exporter. Constructing it registers JpegOptions for an extension with the
 * options registry. CanExport accepts only a non-null image paired with JpegOptions, and
 * CreateInstance returns a new JpegSaveHandler on each call.
 */
using System.Text;

// ReSharper disable once CheckNamespace
internal sealed class JpegExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor
{
    #region Constructors

    internal JpegExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905374), new SelneNo.ImageOptions.JpegOptions(), SelneNo.FileFormat.Jpeg);
    }

    #endregion

    #region Properties

    public SelneNo.FileFormat SupportedFormat
    {
        get { return SelneNo.FileFormat.Jpeg; }
    }

    #endregion

    #region Methods

    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.JpegOptions && image != null;
    }

    public SelneNo.IImageExporter CreateInstance()
    {
        return new JpegSaveHandler();
    }
    #endregion
}
