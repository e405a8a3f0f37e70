/// <summary>
/// Lists compositing quality levels as bytes numbered 1 through 5.
/// </summary>
internal enum CompositingQuality2 : byte
{
    CompositingQualityDefault = 1,
    CompositingQualityHighSpeed,
    CompositingQualityHighQuality,
    CompositingQualityGammaCorrected,
    CompositingQualityAssumeLinear,
}
