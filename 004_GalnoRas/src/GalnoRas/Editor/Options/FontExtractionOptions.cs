namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// NotExtract is 0 and is therefore the default value.
    /// </summary>
    public enum FontExtractionOptions
    {
        NotExtract,
        ExtractAllEmbedded, // extracts all embedded fonts
        ExtractEmbeddedWithoutSystem,  // extracts all embedded fonts that doesn't exist in the system
        ExtractAll  // extracts all embedded fonts and even those that are not embedded
    }
}
