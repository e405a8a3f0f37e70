/// <summary>
/// Value type bundling a System.Drawing image, a TIFF compression type and GDI+ encoder parameters,
/// all private.
/// </summary>
internal struct ImageEncoderContext
{
    private System.Drawing.Image image;
    private TiffCompressionType compression;
    private System.Drawing.Imaging.EncoderParameters parameters;
}
