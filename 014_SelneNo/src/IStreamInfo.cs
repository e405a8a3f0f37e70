/// <summary>
/// Describes a stream through a MIME type, a source factory, a settable file name and a header
/// state.
/// </summary>
internal interface IStreamInfo
{
    string GetMimeType();
    IElementFactory GetStreamSource();
    string GetFileName();
    void SetFileName(string fileName);
    StateHolder GetHeader();
}
