/// <summary>
/// Describes the TIFF exporter.
/// </summary>
internal sealed class TiffExporterDescriptor : SelneNo.IImageExporterDescriptor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffExporterDescriptor"/> class.
    /// </summary>
    internal TiffExporterDescriptor()
    {
        // Each construction registers default TiffOptions for FileFormat.Tiff under a key decoded
        // at run time.
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312536841), new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.Default), SelneNo.FileFormat.Tiff);
    }

    /// <summary>
    /// Gets the supported format.
    /// </summary>
    public SelneNo.FileFormat SupportedFormat { get { return SelneNo.FileFormat.Tiff; } }
    /// <summary>
    /// Determine can save image or not.
    /// </summary>
    /// <param name="image">Image object</param>
    /// <param name="instruction">Instruction</param>
    /// <returns>Result</returns>
    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase instruction)
    {
        // Only the options type is checked; the image is ignored. A null instruction gives false.
        bool result = instruction is SelneNo.ImageOptions.TiffOptions;
        return result;
    }

    /// <summary>
    /// Create image exporter instance.
    /// </summary>
    /// <returns>Image exporter instance</returns>
    public SelneNo.IImageExporter CreateInstance()
    {
        // A new exporter is returned on every call, so instances are not shared.
        return new TiffExporter();
    }
}
