/// <summary>
/// Default refers to Level6 before it is declared, which C# allows. Default/Level6, None/Level0,
/// BestSpeed/Level1 and BestCompression/Level9 are alias pairs, so ToString on these values may
/// return either name.
/// </summary>
internal enum CompressionLevel
{
    /// <summary>
    /// Compression level for no compression.
    /// </summary>
    None = 0,

    /// <summary>
    /// Compression level for no compression.
    /// </summary>
    Level0 = None,

    /// <summary>
    /// Compression level for fastest compression.
    /// </summary>
    BestSpeed = 1,

    /// <summary>
    /// Compression level for fastest compression.
    /// </summary>
    Level1 = BestSpeed,

    /// <summary>
    /// Compression level 2.
    /// </summary>
    Level2 = 2,

    /// <summary>
    /// Compression level 3.
    /// </summary>
    Level3 = 3,

    /// <summary>
    /// Compression level 4.
    /// </summary>
    Level4 = 4,

    /// <summary>
    /// Compression level 5.
    /// </summary>
    Level5 = 5,

    /// <summary>
    /// Compression level 6 (default for most of zip utilities).
    /// </summary>
    Default = Level6,

    /// <summary>
    /// Compression level 6 (default for most of zip utilities).
    /// </summary>
    Level6 = 6,

    /// <summary>
    /// Compression level 7.
    /// </summary>
    Level7 = 7,

    /// <summary>
    /// Compression level 8.
    /// </summary>
    Level8 = 8,

    /// <summary>
    /// Compression level for maximum compression.
    /// </summary>
    BestCompression = 9,

    /// <summary>
    /// Compression level for maximum compression.
    /// </summary>
    Level9 = BestCompression
}
