/*
 * Turns a loaded presentation into viewer pages and slide images. Load copies the view options
 * into fields. ApplyConfiguration then rebuilds the map from displayed positions to slide
 * positions, and on its first run only it strips hidden shapes, audio and, optionally, header and
 * footer placeholders from every slide. Comment authors are moved into a saved array when comments
 * are off and put back when comments are turned on. Page listing, sizing and rendering read those
 * fields, and notes size replaces slide size when notes are rendered.
 */
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class PresentationPageSource : DocumentViewerBase<Presentation>
{
    private bool renderHiddenSlides;
    private bool renderNotes;
    private bool renderComments;
    private bool renderHeaderFooterPlaceholders;
    private string defaultFontName;
    /// <summary>
    /// True until the first ApplyConfiguration call; shape removal edits the presentation itself,
    /// so it must run only once.
    /// </summary>
    private bool firstRun = true;
    /// <summary>
    /// The comment setting seen by the last author store, compared on later loads to decide whether
    /// authors must move again.
    /// </summary>
    private bool storedRenderComments;
    /// <summary>
    /// Authors taken out of the presentation while comments are hidden; emptied again once they are
    /// restored.
    /// </summary>
    private ICommentAuthor[] commentAuthors = new ICommentAuthor[0];
    private bool defaultCommentAuthors;
    private Dictionary<int, int> hiddenSlideIndexes;

    public PresentationPageSource(ILogger logger)
        : base(logger)
    { }

    /// <summary>
    /// Maps each of the twelve listed presentation file types to its Slides load format; any other
    /// type falls back to automatic detection in GetLoadOptions.
    /// </summary>
    private static readonly Dictionary<FileType, LoadFormat> formats = new Dictionary<FileType, LoadFormat>()
    {
        {FileType.PPT, LoadFormat.Ppt},
        {FileType.PPS, LoadFormat.Pps},
        {FileType.PPTX, LoadFormat.Pptx},
        {FileType.PPSX, LoadFormat.Ppsx},
        {FileType.PPSM, LoadFormat.Ppsm},
        {FileType.POTM, LoadFormat.Potm},
        {FileType.PPTM, LoadFormat.Pptm},
        {FileType.POTX, LoadFormat.Potx},
        {FileType.POT, LoadFormat.Pot},
        {FileType.ODP, LoadFormat.Odp},
        {FileType.FODP, LoadFormat.Fodp},
        {FileType.OTP, LoadFormat.Otp}
    };

    private bool RenderHiddenSlides()
    {
        return renderHiddenSlides;
    }

    private void RenderHiddenSlides(bool value)
    {
        renderHiddenSlides = value;
    }

    private bool RenderNotes()
    {
        return renderNotes;
    }

    private void RenderNotes(bool value)
    {
        renderNotes = value;
    }

    private bool RenderComments()
    {
        return renderComments;
    }

    private void RenderComments(bool value)
    {
        renderComments = value;
    }

    private string DefaultFontName()
    {
        return defaultFontName;
    }

    private void DefaultFontName(string value)
    {
        defaultFontName = value;
    }

    private bool DefaultCommentAuthors()
    {
        return defaultCommentAuthors;
    }

    private void DefaultCommentAuthors(bool value)
    {
        defaultCommentAuthors = value;
    }

    private Dictionary<int, int> HiddenSlideIndexes()
    {
        return hiddenSlideIndexes;
    }

    private void HiddenSlideIndexes(Dictionary<int, int> value)
    {
        hiddenSlideIndexes = value;
    }

    /// <summary>
    /// Returns the size of the hidden-slide map unless DefaultCommentAuthors was set from a
    /// user-configured option, in which case one page is reported; Load must have run so the map
    /// exists.
    /// </summary>
    protected override int CountPages()
    {
        if (!DefaultCommentAuthors())
        {
            return HiddenSlideIndexes().Count;
        }
        return 1;
    }

    internal Dimensions2 GetSlideSize()
    {
        Pair<float> dimension = RenderNotes()
            ? new Pair<float>(Payload().NotesSize.Size.Width, Payload().NotesSize.Size.Height)
            : new Pair<float>(Payload().SlideSize.Size.Width, Payload().SlideSize.Size.Height);

        Pair<int> sizeValue;
        // For the GalnoRas file format option the float size is only truncated, so 720.6 by 540.9
        // becomes 720 by 540; otherwise ImageUtils.ClampToMaxSize also limits it.
        if (IsGalnoRasFileFormatOption())
        {
            sizeValue = new Pair<int>((int)dimension.First(), (int)dimension.Second());
        }
        else
        {
            sizeValue = ImageUtils.ClampToMaxSize((int)dimension.First(), (int)dimension.Second());
        }
        return new Dimensions2((ushort)sizeValue.First(), (ushort)sizeValue.Second());
    }

    internal int[] GetVisibleSlideNumbers()
    {
        List<int> visibleSlides = new List<int>();
        for (int i = 0; i < Payload().Slides.Count; i++)
        {
            int page = i + 1;
            bool isHiddenSlide = Payload().Slides[i].Hidden;

            // A hidden slide is kept only when hidden slides are rendered. Numbers are one-based,
            // so hidden flags [no, yes, no] give [1, 3] with hidden slides off.
            if (isHiddenSlide && RenderHiddenSlides())
            {
                visibleSlides.Add(page);
            }
            else if (!isHiddenSlide)
            {
                visibleSlides.Add(page);
            }
        }
        return visibleSlides.ToArray();
    }

    internal Dimensions2 GetRenderSize(bool addMoreSpace)
    {
        Dimensions2 viewSize = GetSlideSize();
        if (!addMoreSpace)
        {
            return viewSize;
        }
        // Adds 300 to the width and keeps the height, so 960 by 540 becomes 1260 by 540; GetPages
        // asks for this when a slide has comments to show.
        return new Dimensions2(viewSize.Width() + 300, viewSize.Height());
    }

    /// <summary>
    /// Both render methods draw at exactly the given size; this one writes PNG, the other JPEG at
    /// the given quality.
    /// </summary>
    internal void RenderSlide(Dimensions2 size, ISlide slide, NotesCommentsLayoutingOptions notesOptions, Stream destinationStream)
    {
        IRenderingOptions renderingOptions = CreateRenderingOptions(notesOptions);
        slide.GetImage(renderingOptions, new System.Drawing.Size((int)size.Width(), (int)size.Height()))
            .Save(destinationStream, ImageFormat.Png);
    }

    internal void RenderSlideWithQuality(Dimensions2 size, ISlide slide, NotesCommentsLayoutingOptions notesOptions, Stream destinationStream, byte quality)
    {
        IRenderingOptions renderingOptions = CreateRenderingOptions(notesOptions);
        slide.GetImage(renderingOptions, new System.Drawing.Size((int)size.Width(), (int)size.Height()))
            .Save(destinationStream, ImageFormat.Jpeg, quality);
    }

    private IRenderingOptions CreateRenderingOptions(NotesCommentsLayoutingOptions notesOptions)
    {
        IRenderingOptions renderingOptions = new RenderingOptions();
        // Falls back to a font name from the string table when no default font was configured.
        renderingOptions.DefaultRegularFont = DefaultFontName() ?? StringTable.Lookup(678674210);

        // && binds tighter than ||, so this reads as: no layout given, or both notes and comments
        // positioned None.
        if ((notesOptions == null) || (notesOptions.NotesPosition == NotesPositions.None) && (notesOptions.CommentsPosition == CommentsPositions.None))
        {
            return renderingOptions;
        }

        // Copies the five layout settings into a fresh object, so later changes to the caller's
        // options cannot reach these rendering options.
        NotesCommentsLayoutingOptions o = new NotesCommentsLayoutingOptions();
        o.CommentsAreaColor = notesOptions.CommentsAreaColor;
        o.CommentsAreaWidth = notesOptions.CommentsAreaWidth;
        o.CommentsPosition = notesOptions.CommentsPosition;
        o.NotesPosition = notesOptions.NotesPosition;
        o.ShowCommentsByNoAuthor = notesOptions.ShowCommentsByNoAuthor;

        renderingOptions.SlidesLayoutOptions = o;
        return renderingOptions;
    }

    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        // Passes this instance, both option sets and the token, in that order, to ResourceHost's
        // Execute together with its resource stream.
        object[] arguments = new object[4];
        arguments[0] = this;
        arguments[1] = loadOptions;
        arguments[2] = viewOptions;
        arguments[3] = cancellationToken;
        ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "", arguments);
    }

    private void LoadPresentation(Aspose.Slides.LoadOptions o)
    {
        Payload(PresentationLoader.Load(SourceStream(), o, ResourceLoader.ReadFlagOne(), ResourceLoader.ReadTextSetting()));
    }

    private void BestGuessConfiguration(GalnoRas.Viewer.Options.LoadOptions o, bool info, Aspose.Slides.LoadOptions options)
    {
        // The info call reads the source stream, so the position is reset to zero for the later
        // load; the caller's password is copied only for an encrypted file.
        if (info)
        {
            IPresentationInfo pi = PresentationFactory.Instance.GetPresentationInfo(SourceStream());
            SourceStream().Position = 0;
            if (pi.IsEncrypted)
            {
                options.Password = o.Password;
            }
        }
    }

    public override void Load(BaseViewOptions value)
    {
        // Configure must run first, because ApplyConfiguration reads the flags it sets.
        Configure(value);
        ApplyConfiguration();
    }

    private void ApplyConfiguration()
    {
        // Rebuilt on every load, because the hidden-slide setting can change between loads.
        HiddenSlideIndexes(GenerateHiddenSlideIndexes(RenderHiddenSlides()));

        if (firstRun)
        {
            StoreRenderComments();
            StoreCommentAuthors();
            RemovePlaceholderShapes();
            firstRun = false;
        }
        else if (RenderCommentsChanged())
        {
            // Later loads move authors only when the comment setting differs from the one last
            // stored, so repeated loads with the same setting leave authors where they are.
            StoreRenderComments();
            StoreCommentAuthors();
        }
    }

    private void StoreRenderComments()
    {
        storedRenderComments = RenderComments();
    }

    private bool RenderCommentsChanged()
    {
        if (storedRenderComments != RenderComments())
        {
            return true;
        }
        return false;
    }

    private void StoreCommentAuthors()
    {
        // With comments on, the saved authors are added back and the array is emptied. With
        // comments off, authors are copied out before being cleared, since clearing first would
        // lose them. On a first run with comments on, the array is still empty and nothing is
        // added.
        if (RenderComments())
        {
            RestoreDefaultCommentAuthors();
        }
        else
        {
            FetchCommentAuthors();
            ClearCommentAuthors();
        }
    }

    private void ConfigureUserOptions(BaseViewOptions value)
    {
        // Only HTML and view-info options carry the user-configured flag; other option types leave
        // DefaultCommentAuthors unchanged.
        if (value is HtmlViewOptions)
        {
            DefaultCommentAuthors(((HtmlViewOptions)value).IsConfiguredByUser());
        }
        else if (value is ViewInfoOptions)
        {
            DefaultCommentAuthors(((ViewInfoOptions)value).IsConfiguredByUser());
        }
    }

    private void Configure(BaseViewOptions viewOptions)
    {
        RenderNotes(viewOptions.RenderNotes);
        RenderComments(viewOptions.RenderComments);
        RenderHiddenSlides(viewOptions.RenderHiddenPages);
        DefaultFontName(viewOptions.DefaultFontName);
        renderHeaderFooterPlaceholders = viewOptions.PresentationOptions.RenderHeaderFooterPlaceholders;

        ConfigureUserOptions(viewOptions);
    }

    private void RemovePlaceholderShapes()
    {
        foreach (ISlide slide in Payload().Slides)
        {
            // Shapes are gathered into a separate list first, so removing them does not disturb
            // the index loop over slide.Shapes.
            foreach (IShape shape in GetPlaceholderShapes(slide, renderHeaderFooterPlaceholders))
            {
                slide.Shapes.Remove(shape);
            }
        }
    }

    private Dictionary<int, int> GenerateHiddenSlideIndexes(bool renderHiddenSlides)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();

        // With hidden slides rendered the map is the identity. Otherwise visible slides are
        // numbered consecutively, so hidden flags [no, yes, no] give 0 to 0 and 1 to 2.
        if (renderHiddenSlides)
        {
            int count = Payload().Slides.Count;
            for (int i = 0; i < count; i++)
            {
                result.Add(i, i);
            }
        }
        else
        {
            int j = 0;
            int count = Payload().Slides.Count;
            for (int i = 0; i < count; i++)
            {
                if (!Payload().Slides[i].Hidden)
                {
                    result.Add(j++, i);
                }
            }
        }
        return result;
    }

    public int GetSlideIndex(int index)
    {
        // Takes a one-based page number; with the map above, page 2 resolves to slide position 2,
        // and page 3 throws because there is no third displayed slide.
        int i = index - 1;
        if (!HiddenSlideIndexes().ContainsKey(i))
        {
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678675349), index));
        }
        return HiddenSlideIndexes()[i];
    }

    private static List<IShape> GetPlaceholderShapes(ISlide slide, bool renderHeaderFooterPlaceholders)
    {
        List<IShape> shapes = new List<IShape>();
        for (int i = 0; i < slide.Shapes.Count; i++)
        {
            IShape item = slide.Shapes[i];

            // Hidden shapes and audio frames are always removed, while header and footer
            // placeholders are removed only when they are not rendered; continue skips the
            // placeholder test for shapes already added.
            bool hidden = item.Hidden;
            if (hidden)
            {
                shapes.Add(item);
                continue;
            }

            if (item is AudioFrame)
            {
                shapes.Add(item);
                continue;
            }

            IPlaceholder placeholder = item.Placeholder;
            if (placeholder != null)
            {
                if (placeholder.Type == PlaceholderType.Footer || placeholder.Type == PlaceholderType.Header)
                {
                    if (!renderHeaderFooterPlaceholders)
                    {
                        shapes.Add(item);
                    }
                }
            }
        }
        return shapes;
    }

    private void ClearCommentAuthors()
    {
        if (Payload().CommentAuthors != null)
        {
            Payload().CommentAuthors.Clear();
        }
    }

    private void FetchCommentAuthors()
    {
        if (Payload().CommentAuthors != null)
        {
            commentAuthors = Payload().CommentAuthors.ToArray();
        }
    }

    private void RestoreDefaultCommentAuthors()
    {
        // Each saved author is recreated by name and initials, and its comments are re-added with
        // their text, slide, position and creation time; the saved objects themselves are not
        // reinserted.
        foreach (ICommentAuthor commentAuthor in commentAuthors)
        {
            ICommentAuthor addedCommentAuthor = Payload().CommentAuthors.AddAuthor(commentAuthor.Name, commentAuthor.Initials);
            foreach (IComment comment in commentAuthor.Comments)
            {
                addedCommentAuthor.Comments.AddComment(comment.Text, comment.Slide, comment.Position, comment.CreatedTime);
            }
        }
        commentAuthors = new ICommentAuthor[0];
    }

    private Aspose.Slides.LoadOptions GetLoadOptions(GalnoRas.Viewer.Options.LoadOptions loadOptions)
    {
        Aspose.Slides.LoadOptions options = new Aspose.Slides.LoadOptions();
        LoadFormat loadFormat;
        if (formats.TryGetValue(GetDocumentInfo().FileType, out loadFormat))
        {
            options.LoadFormat = loadFormat;
        }
        else
        {
            options.LoadFormat = LoadFormat.Auto;
        }
        // Attaches a resource loading callback built from the viewer load options and the logger.
        options.ResourceLoadingCallback = ResourceLoadingFactory.CreateLoadingCallback(loadOptions, Logger());
        return options;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        List<Page> pages = GetPages(cancellationToken);
        return new ViewInfo(GetDocumentInfo().FileType, pages);
    }

    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        int count = PageCount();
        List<Page> pages = new List<Page>(count);
        // Pages are numbered from one to PageCount, each reading the slide at index minus one, and
        // cancellation is checked once per slide.
        for (int index = 1; index <= count; index++)
        {
            ISlide slide = Payload().Slides[index - 1];

            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());

            bool visible = !slide.Hidden;

            bool hasComments = false;
            // Comments are only looked up when they are rendered, so with comments off every page
            // gets the unwidened size.
            if (RenderComments())
            {
                hasComments = !EnumerableExtensions.IsEmptySequence(slide.GetSlideComments(null));
            }

            Dimensions2 size = GetRenderSize(hasComments);

            pages.Add(new Page(index, slide.Name, visible, (int)size.Width(), (int)size.Height()));
        }
        return pages;
    }
}
