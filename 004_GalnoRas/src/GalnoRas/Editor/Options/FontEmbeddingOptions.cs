namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// NotEmbed is 0 and is therefore the default value.
    /// </summary>
    public enum FontEmbeddingOptions
    {
        NotEmbed,
        EmbedAll, // embeds all fonts
        EmbedWithoutSystem  // embeds all fonts that doesn't exist in the system
    }
}
