/*
 * Describes APNG export: creating an instance registers a new ApngOptions under a decoded key for
 * FileFormat.Apng. CanExport accepts only ApngOptions with a non-null image, and each
 * CreateInstance call returns a fresh exporter.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class ApngImageDescriptor2 : IImageExporterDescriptor, IImageDescriptor
{
    internal ApngImageDescriptor2()
    {
        ImageOptionsRegistry.RegisterOptions( StringDecoder.DecodeString( 312535396 ), new ApngOptions(), FileFormat.Apng );
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Apng; }
    }

    public bool CanExport( Image image, ImageOptionsBase options )
    {
        if ( options is ApngOptions )
        {
            return image != null;
        }

        return false;
    }

    public IImageExporter CreateInstance()
    {
        return new ApngImageExporter();
    }
}
