/// <summary>
///     Known prefixes of audio data.
/// </summary>
internal static class AudioFileSignatures
{
    /// <summary>
    ///     ID3 tag prefixes, Ogg and Musepack headers.
    /// </summary>
    public static readonly string[] Prefixes = { "ID3", "TAG", "OggS", "MP+" };
}
