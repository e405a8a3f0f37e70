/// <summary>
/// Numbers of the image file directory tags that tag classes are made for (cast to ushort as the tag id).
/// </summary>
public enum TagId2 : ushort
{
    BitsPerSample = 258,
    Photometric = 262,
    StripOffsets = 273,
    SamplesPerPixel = 277,
    StripByteCounts = 279,
    Predictor = 317,
    ColorMap = 320,
    TileWidth = 322,
    TileLength = 323,
    YcbcrSubSampling = 530,
}
