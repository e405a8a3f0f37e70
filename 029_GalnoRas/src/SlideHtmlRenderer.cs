/// <summary>
/// Writes a page as HTML with Aspose.Slides. WritePageStream stores the page number and resource
/// name and creates a per-call NameCounter and ResourceReleaser, disposed afterwards, which the
/// link-embed callbacks use while Save runs. It saves the page's slide (index plus one) or, in
/// single-page mode, every visible slide. HtmlOptions are built once and cached, so the comment
/// layout follows the first call's comment check. Save writes to a MemoryStream; if it throws, the
/// buffer is cleared and saved again without options, then copied to the output. Nested resources
/// link by file name only.
/// </summary>
internal sealed class SlideHtmlRenderer : HtmlResourceViewBase {
	private Aspose.Slides.Export.HtmlOptions slidesHtmlOptions;

	private NameCounter nameCounter;

	private ResourceReleaser resourceReleaser;

	private int pageNumber;

	private string pageResourceName;

	private readonly PresentationPageSource pageSource;

	private PresentationPageSource GetPageSource() {
		return pageSource;
	}

	protected internal override void WritePageStream(int page, System.IO.Stream output) {
		pageNumber = page;
		pageResourceName = GetResourceName(page);
		NameCounter counter;
		ResourceReleaser releaser;
		int slideNumber = GetPageSource().GetSlideIndex(page) + 1;
		counter = nameCounter = new NameCounter();
		try {
			releaser = resourceReleaser = new ResourceReleaser(new GalnoRas.Viewer.Interfaces.ReleaseResourceStream(ReleaseResourceStream2));
			try {
				SavePresentation(output, slideNumber);
				return;
			} finally {
				if (releaser != null) {
					((System.IDisposable)releaser).Dispose();
				}
			}
		} finally {
			if (counter != null) {
				((System.IDisposable)counter).Dispose();
			}
		}
	}

	private void SavePresentation(System.IO.Stream output, int slideNumber) {
		int[] slideNumbers = new int[] { slideNumber };
		if (htmlOptions.IsSinglePageMode()) {
			slideNumbers = GetPageSource().GetVisibleSlideNumbers();
		}
		bool hasComments = false;
		if (htmlOptions.RenderComments) {
			hasComments = !EnumerableExtensions.IsEmptySequence<Aspose.Slides.IComment>(GetPageSource().Payload().Slides[slideNumber - 1].GetSlideComments((Aspose.Slides.ICommentAuthor)null));
		}
		Aspose.Slides.Export.HtmlOptions options = GetHtmlOptions(hasComments);
		System.IO.MemoryStream buffer = new System.IO.MemoryStream();
		try {
			GetPageSource().Payload().Save(buffer, slideNumbers, Aspose.Slides.Export.SaveFormat.Html, options);
		} catch {
			buffer.SetLength(0);
			GetPageSource().Payload().Save(buffer, slideNumbers, Aspose.Slides.Export.SaveFormat.Html);
		}
		buffer.WriteTo(output);
	}

	private Aspose.Slides.Export.HtmlOptions GetHtmlOptions(bool hasComments) {
		if (slidesHtmlOptions == null) {
			LinkEmbedController controller = new LinkEmbedController(new ResourceFactory(CreateNamedResource), new ResourceNamer(GetResourceLink), new StreamProvider(OpenTrackedStream));
			slidesHtmlOptions = new Aspose.Slides.Export.HtmlOptions(controller);
			slidesHtmlOptions.HtmlFormatter = CreateHtmlFormatter();
			slidesHtmlOptions.ShowHiddenSlides = true;
			slidesHtmlOptions.DefaultRegularFont = htmlOptions.DefaultFontName;
			slidesHtmlOptions.PicturesCompression = htmlOptions.PresentationOptions.Resolution.ToPicturesCompression();
			if (hasComments || htmlOptions.RenderNotes) {
				Aspose.Slides.Export.NotesCommentsLayoutingOptions layoutOptions = new Aspose.Slides.Export.NotesCommentsLayoutingOptions();
				if (hasComments) {
					layoutOptions.CommentsPosition = Aspose.Slides.Export.CommentsPositions.Right;
					layoutOptions.ShowCommentsByNoAuthor = true;
				}
				if (htmlOptions.RenderNotes) {
					layoutOptions.NotesPosition = Aspose.Slides.Export.NotesPositions.BottomFull;
				}
				slidesHtmlOptions.SlidesLayoutOptions = layoutOptions;
			}
			if (htmlOptions.RenderResponsive) {
				slidesHtmlOptions.SvgResponsiveLayout = true;
			}
			slidesHtmlOptions.DisableFontLigatures = true;
			slidesHtmlOptions.SkipJavaScriptLinks = htmlOptions.RemoveJavaScript;
		}
		return slidesHtmlOptions;
	}

	private Aspose.Slides.Export.IHtmlFormatter CreateHtmlFormatter() {
		Aspose.Slides.Export.IHtmlFormattingController controller, layoutController;
		if (!htmlOptions.RenderResponsive) {
			controller = new SlideHtmlFormatter();
			layoutController = controller;
		} else {
			controller = new HtmlFormattingController(new TextSupplier(GetPageResourceName));
			layoutController = controller;
		}
		Aspose.Slides.Export.IHtmlFormattingController innerController = layoutController;
		Aspose.Slides.Export.IHtmlFormattingController fontController;
		if (!htmlOptions.ExcludeFonts) {
			controller = new FontEmbeddingHtmlController(innerController, htmlOptions.FontsToExclude);
			fontController = controller;
		} else {
			controller = new DelegatingHtmlFormattingController(innerController);
			fontController = controller;
		}
		return Aspose.Slides.Export.HtmlFormatter.CreateCustomFormatter(fontController);
	}

	private GalnoRas.Viewer.Results.Resource CreateNamedResource(string name, bool isNested) {
		return CreateResource(name, nameCounter.Next(name), isNested);
	}

	private System.IO.Stream OpenTrackedStream(GalnoRas.Viewer.Results.Resource resource) {
		System.IO.Stream stream = OpenResourceStream(pageNumber, resource);
		resourceReleaser.AddEntry(pageNumber, resource, stream);
		return stream;
	}

	private string GetResourceLink(GalnoRas.Viewer.Results.Resource resource) {
		string url = GetResourceUrl(pageNumber, resource);
		if (!resource.Nested) {
			return url;
		}
		return System.IO.Path.GetFileName(url);
	}

	private string GetPageResourceName() {
		return pageResourceName;
	}
}
