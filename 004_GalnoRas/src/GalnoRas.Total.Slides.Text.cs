internal sealed partial class PresentationAreaExtractor
{
    /// <summary>
    /// Every slide index, slide and slide size used below is read from this presentation.
    /// </summary>
    private readonly Aspose.Slides.Presentation presentation;

    public PresentationAreaExtractor(Aspose.Slides.Presentation presentation)
    {
        this.presentation = presentation;
    }

    /// <summary>
    /// A null pageIndex covers all slides, from 0 to Count - 1. A value covers only that slide. One
    /// collector is reused for every page, and each page's areas are appended in page order.
    /// </summary>
    public System.Collections.Generic.IList<GalnoRas.Parser.Data.PageTextArea> GetTextAreas(int? pageIndex, GalnoRas.Parser.Options.PageTextAreaOptions options)
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> areas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea>();
        // With pageIndex null and 5 slides the bounds are 0 and 4. With pageIndex 2 both bounds
        // are 2.
        IntRangeEnumerator pages = new IntRangeEnumerator((pageIndex.HasValue ? pageIndex.Value : 0), (pageIndex.HasValue ? pageIndex.Value : (presentation.Slides).Count - 1));
        TextAreaCollector collector = new TextAreaCollector(this);
        while (pages.MoveNext())
        {
            areas.AddRange(collector.CollectTextAreas(pages.Current.Value, options));
        }
        return areas;
    }

    public System.Collections.Generic.IList<GalnoRas.Parser.Data.PageImageArea> GetImageAreas(int? pageIndex, GalnoRas.Parser.Options.PageAreaOptions options)
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.PageImageArea> areas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageImageArea>();
        int firstPage = (!pageIndex.HasValue ? 0 : pageIndex.Value);
        // With no slides, lastPage is -1, the loop never runs, and the result is an empty list.
        int lastPage = (!pageIndex.HasValue ? presentation.Slides.Count - 1 : pageIndex.Value);

        for (int i = firstPage; i <= lastPage; ++i)
        {
            areas.AddRange(GetSlideImageAreas(i, options));
        }
        return areas;
    }

    public System.Collections.Generic.IList<GalnoRas.Parser.Data.PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, GalnoRas.Parser.Options.PageAreaOptions options)
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.PageHyperlinkArea> areas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageHyperlinkArea>();
        IntRangeEnumerator pages = new IntRangeEnumerator((pageIndex.HasValue ? pageIndex.Value : 0), (pageIndex.HasValue ? pageIndex.Value : (presentation.Slides).Count - 1));
        HyperlinkAreaCollector collector = new HyperlinkAreaCollector(this);
        while (pages.MoveNext())
        {
            areas.AddRange(collector.CollectHyperlinkAreas(pages.Current.Value, options));
        }
        return areas;
    }

    /// <summary>
    /// Precondition: slideIndex must be a valid index into presentation.Slides, because it is used
    /// without a check.
    /// </summary>
    private System.Collections.Generic.IList<GalnoRas.Parser.Data.PageImageArea> GetSlideImageAreas(int slideIndex, GalnoRas.Parser.Options.PageAreaOptions options)
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.PageImageArea> imageAreas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageImageArea>();
        Aspose.Slides.ISlide slide = presentation.Slides[slideIndex];
        // Every area on the slide shares this Page, whose size is the presentation-wide slide size
        // rather than a per-slide value.
        GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(slideIndex, new GalnoRas.Parser.Data.Size(presentation.SlideSize.Size.Width, presentation.SlideSize.Size.Height));
        for (int i = 0; i < (slide.Shapes).Count; ++i)
        {
            Aspose.Slides.IShape shape = slide.Shapes[i];
            // Only shapes that are PictureFrame instances yield image areas. All other shapes are
            // skipped.
            Aspose.Slides.PictureFrame pictureFrame = shape as Aspose.Slides.PictureFrame;
            if (pictureFrame != null)
            {
                GalnoRas.Parser.Data.Rectangle imageBounds = GetBounds(shape);
                // AreaFilter decides from the shape bounds and the options whether the picture
                // counts.
                if (AreaFilter.IsInArea(imageBounds, options))
                {
                    // The temporary stream over the picture bytes is disposed when this block
                    // ends, after the PageImageArea has been built from it.
                    using (System.IO.Stream imageStream = AreaFilter.CreateStream(pictureFrame.PictureFormat.Picture.Image.BinaryData))
                    {
                        // The file type comes from the image's content type, and the rotation
                        // comes from the picture frame.
                        GalnoRas.Parser.Data.PageImageArea imageArea = new GalnoRas.Parser.Data.PageImageArea(PassThroughStreams.ReturnStream(imageStream), FileInfoReader2.Instance.GetFileType(pictureFrame.PictureFormat.Picture.Image.ContentType), pictureFrame.Rotation, page, imageBounds);
                        imageAreas.Add(imageArea);
                    }
                }
            }
        }
        return imageAreas;
    }

    private static GalnoRas.Parser.Data.Rectangle GetBounds(Aspose.Slides.IShape shape)
    {
        // Bounds are the shape's own X, Y, Width and Height, with no offset applied.
        return new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(shape.X, shape.Y), new GalnoRas.Parser.Data.Size(shape.Width, shape.Height));
    }

    /// <summary>
    /// Shared base for the per-page collectors. It holds the owning extractor plus mutable offset,
    /// page and options state, and the abstract ApplyToTextFrame step.
    /// </summary>
    private abstract class AreaCollectorBase
    {
        protected readonly PresentationAreaExtractor owner;
        protected double offsetX = 0;
        protected double offsetY = 0;
        protected GalnoRas.Parser.Data.Page page = null;
        protected GalnoRas.Parser.Options.PageAreaOptions options = null;
        protected abstract void ApplyToTextFrame(Aspose.Slides.ITextFrame textFrame);
        protected AreaCollectorBase(PresentationAreaExtractor owner)
        {
            this.owner = owner;
        }
    }

    private sealed partial class TextAreaCollector : AreaCollectorBase
    {
        /// <summary>
        /// Text areas gathered by this collector instance.
        /// </summary>
        private readonly System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> textAreas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea>();

        public TextAreaCollector(PresentationAreaExtractor owner) : base(owner)
        {
        }
    }

    private sealed partial class HyperlinkAreaCollector : AreaCollectorBase
    {
        /// <summary>
        /// Hyperlink areas gathered by this collector instance.
        /// </summary>
        private readonly System.Collections.Generic.List<GalnoRas.Parser.Data.PageHyperlinkArea> hyperlinkAreas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageHyperlinkArea>();

        public HyperlinkAreaCollector(PresentationAreaExtractor owner) : base(owner)
        {
        }
    }
}
