/*
 * Locates an item on a presentation slide. The constructor stores the presentation, then sets a
 * zero-based slide index and integer bounds according to the item's kind: paragraph, comment or
 * image. Any other kind throws NotSupportedException. Paragraphs and images take the slide from
 * the caller's one-based position, while comments use their own slide number. SlideCount reads the
 * stored presentation's slides.
 */
using Aspose.Slides;
using System;
using System.Drawing;

internal sealed class SlideAnchor : PdfLocatorBase
{
    private int page;
    private Presentation presentation;

    public SlideAnchor(object item, int position, Presentation presentation)
    {
        // The presentation is stored first.
        this.CheckPresentation(presentation);
        if (item is IParagraph)
        {
            this.CheckItem(item as IParagraph, position);
        }
        else if (item is IComment)
        {
            this.CheckItem(item as IComment);
        }
        else if (item is IPPImage)
        {
            this.CheckItem(item as IPPImage, position);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    private Presentation CheckPresentation()
    {
        return this.presentation;
    }

    private void CheckPresentation(Presentation presentation)
    {
        this.presentation = presentation;
    }

    public override int SlideIndex
    {
        get { return this.page; }
    }

    public override int SlideCount
    {
        get { return CheckPresentation().Slides.Count; }
    }

    private void CheckItem(IParagraph item, int position)
    {
        // position is one-based: position 3 gives page 2.
        this.page = position - 1;
        this.SetBounds(Rectangle.Round(item.GetRect()));
    }

    private void CheckItem(IComment comment)
    {
        this.page = comment.Slide.SlideNumber - 1;
        // A comment has only a position, so its bounds are a 1×1 rectangle at that point, rounded
        // to whole units.
        this.SetBounds(Rectangle.Round(new RectangleF(comment.Position, new SizeF(1, 1))));
    }

    private void CheckItem(IPPImage image, int position)
    {
        // As with paragraphs, the caller's one-based position becomes the zero-based page.
        this.page = position - 1;
        this.SetBounds(PresentationRedactor.GetImageBounds(image, null));
    }
}
