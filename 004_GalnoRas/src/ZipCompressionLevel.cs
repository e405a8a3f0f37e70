/// <summary>
/// Zip compression levels 0 to 9, with None, BestSpeed, Default and BestCompression aliasing 0, 1,
/// 6 and 9.
/// </summary>
[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal enum ZipCompressionLevel
{
    None = 0,
    Level0 = 0,
    BestSpeed = 1,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
    Level5 = 5,
    Default = 6,
    Level6 = 6,
    Level7 = 7,
    Level8 = 8,
    BestCompression = 9,
    Level9 = 9
}
