/// <summary>
/// Adds to IImageFormat a load check that takes export settings, a way to create a loader, and
/// format detection from a stream.
/// </summary>
[Tag]
internal interface ImageFormatBase : IImageFormat
{
    bool CanLoad(SelneNo.StreamContainer stream, ExportSettings2 settings);
    IRawImageLoader CreateHandler();
    SelneNo.FileFormat DetectFormat(System.IO.Stream stream);
}
