/// <summary>
/// Tests whether a stream is valid and loads a keyed image block from it.
/// </summary>
[Tag]
internal interface IFormatDetector
{
    bool IsValidStream(SelneNo.StreamContainer stream);
    KeyedStreamBlock LoadImage(SelneNo.StreamContainer stream);
}
