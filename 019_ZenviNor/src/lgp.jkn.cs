/// <summary>
/// Subclass of TiffCodecOptions that adds no members of its own.
/// </summary>
internal class TiffSampleFilter : TiffCodecOptions
{
}
