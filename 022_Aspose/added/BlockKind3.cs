/// <summary>
/// The compressions of an embedded image block.
/// </summary>
internal enum BlockKind3
{
    None,
    Auto,
    Original,
    Flate,
    FlatePredictor,
    FlatePredictorAlpha,
    Deflate,
    Dct,
    DctProgressive,
    Jpeg,
    CcittGroup3,
    CcittGroup4
}
