/*
 * Alignment choices for Markdown table content, where Auto is the default value 0.
 */
namespace GalnoRas.Editor.Options
{
    public enum MarkdownTableContentAlignment
    {
        Auto,
        Left,
        Center,
        Right
    }
}
