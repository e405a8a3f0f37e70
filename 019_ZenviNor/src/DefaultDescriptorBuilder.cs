/// <summary>
/// Returns JPEG settings whose quality comes from the compression options and whose color mode is
/// converted from the configured color type.
/// </summary>
internal sealed class DefaultDescriptorBuilder : RegionPreviewWriter
{
    protected override ImageBase GetPixelFormat() {
        JpegSettings jpegSettings = new JpegSettings(GetSettings().GetCompressionOptions().GetQuality());
        JpegSettings configured = jpegSettings;
        configured.SetColorMode(DicomColorModeConverter.ToJpegColorMode(GetSettings().GetColorType()));
        return jpegSettings;
    }
}
