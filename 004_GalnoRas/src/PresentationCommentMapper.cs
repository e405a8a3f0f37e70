/*
 * Builds a new PresentationComment from an Aspose.Slides comment by copying its author name, text,
 * creation time and the number of the slide it belongs to.
 */
using GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Provides a comment for the slide.
/// </summary>
internal sealed class PresentationCommentMapper
{
    public PresentationComment MapComment(Aspose.Slides.IComment item)
    {
        PresentationComment slideComment = new PresentationComment();
        slideComment.SetAuthor(item.Author.Name);
        slideComment.SetText(item.Text);
        slideComment.SetCreatedTime(item.CreatedTime);
        slideComment.SetSlideNumber(item.Slide.SlideNumber);

        return slideComment;
    }
}
