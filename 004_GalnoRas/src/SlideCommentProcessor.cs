/*
 * Works on the presentation held by the wrapped document. Render deletes the comments of every
 * comment author on every slide. GetPresentationComments maps each author's comments into
 * PresentationComment objects. Both walk the presentation's comment authors in the order the
 * collection gives them.
 */
using Aspose.Slides;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Logging;

internal sealed class SlideCommentProcessor : ElementBase4
{
    private readonly PresentationCommentMapper commentMapper;

    public SlideCommentProcessor(PresentationDocument conv) : base(conv)
    {
        commentMapper = new PresentationCommentMapper();
    }

    public override void Render()
    {
        foreach (ICommentAuthor ca in GetInner().GetValue().CommentAuthors)
        {
            foreach (ISlide slide in GetInner().GetValue().Slides)
            {
                IComment[] slideComments = slide.GetSlideComments(ca);
                if (slideComments == null)
                {
                   continue; 
                }
                foreach (IComment c in slideComments)
                {
                    c.Remove();
                }
            }
        }
    }

    public PresentationComment[] GetPresentationComments()
    {
        List<PresentationComment> comments = new List<PresentationComment>();
        foreach (ICommentAuthor ca in GetInner().GetValue().CommentAuthors)
        {
            foreach (IComment c in ca.Comments)
            {
                // A comment that fails to map is logged as a warning and left out, so one bad
                // comment does not stop the rest.
                try
                {
                    comments.Add(commentMapper.MapComment(c));
                }
                catch
                {
                    Logging.LogWarning("Get PresentationComment Error");
                }
            }
        }

        // When there are no comments, or all of them fail to map, the result is null rather than
        // an empty array.
        if (comments.Count == 0)
        {
            return null;
        }

        return comments.ToArray();
    }
}
