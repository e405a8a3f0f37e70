/*
 * Wraps an Aspose.Slides Presentation as a LoadResult, exposing the presentation as the content
 * and its slides as the items.
 */
using Aspose.Slides;

internal sealed class PresentationWrapper : LoadResult
{
    private readonly Presentation source;

    internal PresentationWrapper(Presentation source)
    {
        this.source = source;
    }

    internal Presentation GetPresentation()
    {
        return this.source;
    }

    public object GetContent()
    {
        return this.GetPresentation();
    }

    public object Source
    {
        get
        {
            return this.source;
        }
    }

    /// <summary>
    /// Returns 0 when no presentation is held.
    /// </summary>
    public int GetItemCount()
    {
        var presentation = this.GetPresentation();
        return presentation != null ? presentation.Slides.Count : default(int?) ?? 0;
    }

    public object GetItem(int index)
    {
        var presentation = this.GetPresentation();
        if (presentation == null)
            return null;

        // The index is one-based: index 1 returns Slides[0].
        return presentation.Slides[index - 1];
    }
}
