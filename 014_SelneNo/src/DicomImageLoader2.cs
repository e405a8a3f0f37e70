/// <summary>
/// Passes the stream and load options straight to DicomImage.ctpl and returns its image.
/// </summary>
internal sealed class DicomImageLoader2 : global::SelneNo.IImageLoader
{
    public global::SelneNo.Image Load(global::SelneNo.StreamContainer stream, global::SelneNo.LoadOptions loadOptions)
    {
        return global::SelneNo.FileFormats.Dicom.DicomImage.ctpl(stream, loadOptions);
    }
}
