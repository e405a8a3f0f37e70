/*
 * A callback that takes Markdown image load arguments and returns the loading action to take.
 */
namespace GalnoRas.Editor.Options
{
    public interface IMarkdownImageLoadCallback
    {
        MarkdownImageLoadingAction ProcessImage(MarkdownImageLoadArgs args);
    }
}
