/// <summary>
/// Compositing mode.
/// </summary>
internal enum CompositingMode : byte
{
    /// <summary>
    /// The source is blended over the background.
    /// </summary>
    CompositingModeSourceOver = 0x00,

    /// <summary>
    /// The source overwrites the background.
    /// </summary>
    CompositingModeSourceCopy = 0x01
}
