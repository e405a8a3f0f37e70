/*
 * Actions an image load callback returns: default handling, skip, or user-provided.
 */
namespace GalnoRas.Editor.Options
{
    public enum MarkdownImageLoadingAction
    {
        Default,
        Skip,
        UserProvided
    }
}
