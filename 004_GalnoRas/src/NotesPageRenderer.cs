/*
 * Loads presentations with Aspose.Slides and turns view options into a page layout. ViewDocument
 * copies the options into private settings and builds a map from page index to slide index,
 * skipping hidden slides unless they are to be shown. On the first call it also removes unrendered
 * shapes. It adds or removes comment authors whenever the comments setting changes. Page count,
 * sizes and indexes are all answered from that map and from the slide or notes size. Slides are
 * rasterized with System.Drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Viewer.Options;

internal sealed class NotesPageRenderer : DocumentLoader7<Aspose.Slides.Presentation>
{
	private bool RenderNotes
	{
	 		get;
	 		set;
	}
	private bool RenderComments
	{
	 		get;
	 		set;
	}
	private bool ShowHiddenSlidesAsSkipped
	{
	 		get;
	 		set;
	}
	private string DefaultFontName
	{
	 		get;
	 		set;
	}
	private bool SinglePageMode
	{
	 		get;
	 		set;
	}
	private Dictionary<int, int> PageToSlideMap
	{
	 		get;
	 		set;
	}
	/// <summary>
	/// Holds RenderComments as it was when comment authors were last updated, and is compared with
	/// the current value.
	/// </summary>
	private bool storedRenderComments;
	/// <summary>
	/// Stays true until the first ApplySlideDisplaySettings, the only call that removes shapes.
	/// </summary>
	private bool isFirstSetting = true;
	/// <summary>
	/// Holds authors taken out while comments are off, kept so they can be re-added later. It is
	/// empty when nothing is saved.
	/// </summary>
	private ICommentAuthor[] CommentAuthorsDirty = new ICommentAuthor[0];
	public NotesPageRenderer(GalnoRas.Viewer.Logging.ILogger logger) : base(logger)
	{
	}
	/// <summary>
	/// Types not listed here load with LoadFormat.Auto in CreateLoadOptions.
	/// </summary>
	private static readonly Dictionary<GalnoRas.Viewer.FileType, LoadFormat> LoadFormatDictionary = new Dictionary<GalnoRas.Viewer.FileType, LoadFormat>
	{
		{
			GalnoRas.Viewer.FileType.PPT,
			LoadFormat.Ppt
		},
		{
			GalnoRas.Viewer.FileType.PPS,
			LoadFormat.Pps
		},
		{
			GalnoRas.Viewer.FileType.PPTX,
			LoadFormat.Pptx
		},
		{
			GalnoRas.Viewer.FileType.PPSX,
			LoadFormat.Ppsx
		},
		{
			GalnoRas.Viewer.FileType.PPSM,
			LoadFormat.Ppsm
		},
		{
			GalnoRas.Viewer.FileType.POTM,
			LoadFormat.Potm
		},
		{
			GalnoRas.Viewer.FileType.PPTM,
			LoadFormat.Pptm
		},
		{
			GalnoRas.Viewer.FileType.POTX,
			LoadFormat.Potx
		},
		{
			GalnoRas.Viewer.FileType.POT,
			LoadFormat.Pot
		},
		{
			GalnoRas.Viewer.FileType.ODP,
			LoadFormat.Odp
		},
		{
			GalnoRas.Viewer.FileType.FODP,
			LoadFormat.Fodp
		},
		{
			GalnoRas.Viewer.FileType.OTP,
			LoadFormat.Otp
		}
	};
	/// <summary>
	/// Single-page mode reports one page. Otherwise the count is the size of the page map, so
	/// hidden slides count only when shown.
	/// </summary>
	protected override int GetEffectivePageCount()
	{
		bool singlePageMode = this.SinglePageMode;
		int result;
		if (singlePageMode)
		{
			result = 1;
		}
		else
		{
			result = this.PageToSlideMap.Count;
		}
		return result;
	}
	internal FrameSize GetSlideSize()
	{
		// Uses the notes size when notes are rendered, else the slide size. The values are
		// truncated to int and then cast to ushort, so each must fit in 0 to 65535.
		SizeF sizeF = this.RenderNotes ? this.GetDocument().NotesSize.Size : this.GetDocument().SlideSize.Size;
		Pair7<float> size = new Pair7<float>(sizeF.Width, sizeF.Height);
		Pair7<int> result;
		if (this.IsLoaded())
		{
			result = new Pair7<int>((int)size.First(), (int)size.Second());
		}
		else
		{
			result = ImageDataUris.GetSizeOrDefault((int)size.First(), (int)size.Second());
		}
		return new FrameSize((ushort)result.First(), (ushort)result.Second());
	}
	/// <summary>
	/// Returns one-based slide numbers. With slide 2 of 3 hidden, the result is {1, 3}, or {1, 2,
	/// 3} when ShowHiddenSlidesAsSkipped is set.
	/// </summary>
	internal int[] GetVisiblePageNumbers()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.GetDocument().Slides.Count; i++)
		{
			int item = i + 1;
			bool hidden = this.GetDocument().Slides[i].Hidden;
			if (hidden)
			{
				bool showHiddenSlidesAsSkipped = this.ShowHiddenSlidesAsSkipped;
				if (showHiddenSlidesAsSkipped)
				{
					list.Add(item);
				}
			}
			else
			{
				list.Add(item);
			}
		}
		return list.ToArray();
	}
	/// <summary>
	/// Widens the output by 300 for the comments area, so 960x540 becomes 1260x540.
	/// </summary>
	internal FrameSize GetOutputSize()
	{
		FrameSize slideSize = this.GetSlideSize();
		bool renderComments = this.RenderComments;
		FrameSize result;
		if (renderComments)
		{
			result = new FrameSize(slideSize.GetWidth() + 300, slideSize.GetHeight());
		}
		else
		{
			result = slideSize;
		}
		return result;
	}
	internal void RenderNotesPage(FrameSize size, ISlide slide, NotesCommentsLayoutingOptions commentsOptions, Stream imageStream)
	{
		using (Bitmap result = new Bitmap(size.GetWidth(), size.GetHeight()))
		{
			using (Graphics graphics = Graphics.FromImage(result))
			{
				graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				IRenderingOptions opts = this.CreateRenderingOptions(commentsOptions);
				// For a graphics made from a fresh bitmap, the visible clip bounds cover the whole
				// bitmap, so the slide fills it.
				Size size2 = new Size((int)graphics.VisibleClipBounds.Width, (int)graphics.VisibleClipBounds.Height);
				slide.RenderToGraphics(opts, graphics, size2);
				graphics.Save();
				result.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
			}
		}
	}
	internal void RenderNotesPageBytes(FrameSize size, ISlide slide, NotesCommentsLayoutingOptions commentsOptions, Stream tileStream, byte tileSize)
	{
		using (Bitmap result = new Bitmap(size.GetWidth(), size.GetHeight()))
		{
			using (Graphics graphics = Graphics.FromImage(result))
			{
				graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				IRenderingOptions opts = this.CreateRenderingOptions(commentsOptions);
				Size size2 = new Size((int)graphics.VisibleClipBounds.Width, (int)graphics.VisibleClipBounds.Height);
				slide.RenderToGraphics(opts, graphics, size2);
				graphics.Save();
			}
		}
	}
	private IRenderingOptions CreateRenderingOptions(NotesCommentsLayoutingOptions commentsOptions)
	{
		IRenderingOptions renderingOptions = new RenderingOptions();
		renderingOptions.DefaultRegularFont = this.DefaultFontName;
		renderingOptions.NotesCommentsLayouting.CommentsAreaColor = commentsOptions.CommentsAreaColor;
		renderingOptions.NotesCommentsLayouting.CommentsAreaWidth = commentsOptions.CommentsAreaWidth;
		renderingOptions.NotesCommentsLayouting.CommentsPosition = commentsOptions.CommentsPosition;
		renderingOptions.NotesCommentsLayouting.NotesPosition = commentsOptions.NotesPosition;
		renderingOptions.NotesCommentsLayouting.ShowCommentsByNoAuthor = commentsOptions.ShowCommentsByNoAuthor;
		return renderingOptions;
	}
	protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
	{
		object[] arg = new object[]
		{
			this,
			loadOptions,
			viewOptions,
			cancellationToken
		};
		Invoker invoker = ResourceLoader5.GetInvoker();
		Stream resourceStream = ResourceLoader5.GetResourceStream();
		// Hands loading to an invoker from ResourceLoader5 with its resource stream. The arguments
		// are this renderer, both option objects and the token.
		invoker.Invoke(resourceStream, ".[Zj\"R@'J5", arg);
	}
	private void LoadPresentation(Aspose.Slides.LoadOptions loadOptions)
	{
		this.SetDocument(PresentationLoader3.Load(this.GetDocumentStream(), loadOptions, LicenseLoader2.HasBaseLicense(), LicenseLoader2.GetLicenseName()));
	}
	private void ProvidePasswordForEncryptedDocument(GalnoRas.Viewer.Options.LoadOptions viewOptions, bool hasPassword, Aspose.Slides.LoadOptions slidesLoadOptions)
	{
		if (hasPassword)
		{
			// Reading the presentation info moves the stream, so its position is reset to 0 before
			// the real load. The password is set only if the file reports itself as encrypted.
			PresentationFactory instance = PresentationFactory.Instance;
			IPresentationInfo presentationInfo = instance.GetPresentationInfo(this.GetDocumentStream());
			this.GetDocumentStream().Position = 0L;
			if (presentationInfo.IsEncrypted)
			{
				slidesLoadOptions.Password = viewOptions.Password;
			}
		}
	}
	public override void ViewDocument(BaseViewOptions viewOptions)
	{
		this.SetStoredSlideDisplaySettingsViaOptions(viewOptions);
		this.ApplySlideDisplaySettings();
	}
	private void ApplySlideDisplaySettings()
	{
		// The map is rebuilt on every call, so changing hidden-slide display takes effect each
		// time.
		this.PageToSlideMap = this.CreatePageToSlideMap(this.ShowHiddenSlidesAsSkipped);
		// The first call records the comments option, syncs the authors with it and removes shapes
		// once, since they stay removed from the document.
		if (this.isFirstSetting)
		{
			this.StoreCommentsOption();
			this.UpdateCommentAuthors();
			this.RemoveUnrenderedShapes();
			this.isFirstSetting = false;
			return;
		}
		// Later calls touch the authors only when RenderComments has changed since the last stored
		// value. This way repeated calls never clear the authors or re-add them twice.
		bool flag = this.IsOptionLayoutingToBeRedone();
		if (flag)
		{
			this.StoreCommentsOption();
			this.UpdateCommentAuthors();
		}
	}
	private void StoreCommentsOption()
	{
		this.storedRenderComments = this.RenderComments;
	}
	private bool IsOptionLayoutingToBeRedone()
	{
		return this.storedRenderComments != this.RenderComments;
	}
	private void UpdateCommentAuthors()
	{
		// Turning comments on re-adds the saved authors. Turning them off first snapshots the
		// authors into an array, then clears the collection.
		if (this.RenderComments)
		{
			this.RestoreCommentAuthors();
			return;
		}
		this.StoreCommentAuthorsAsOption();
		this.ClearCommentAuthors();
	}
	/// <summary>
	/// Only these two option types carry the flag. For any other type, SinglePageMode keeps its
	/// previous value.
	/// </summary>
	private void SetSinglePageMode(BaseViewOptions viewOptions)
	{
		HtmlViewOptions htmlViewOptions = viewOptions as HtmlViewOptions;
		if (htmlViewOptions != null)
		{
			this.SinglePageMode = htmlViewOptions.GetCustomFlagFour();
			return;
		}
		ViewInfoOptions viewInfoOptions = viewOptions as ViewInfoOptions;
		if (viewInfoOptions != null)
		{
			this.SinglePageMode = viewInfoOptions.GetCustomFlagFour();
		}
	}
	private void SetStoredSlideDisplaySettingsViaOptions(BaseViewOptions viewOptions)
	{
		this.RenderNotes = viewOptions.RenderNotes;
		this.RenderComments = viewOptions.RenderComments;
		this.ShowHiddenSlidesAsSkipped = viewOptions.RenderHiddenPages;
		this.DefaultFontName = viewOptions.DefaultFontName;
		this.SetSinglePageMode(viewOptions);
	}
	private void RemoveUnrenderedShapes()
	{
		foreach (ISlide item in this.GetDocument().Slides)
		{
			// The shapes are collected before any are removed, so the slide's collection is not
			// changed while it is being indexed.
			foreach (IShape item2 in this.CollectShapesToRemove(item))
			{
				item.Shapes.Remove(item2);
			}
		}
	}
	/// <summary>
	/// Keys are zero-based page indexes and values are slide indexes. With slide index 1 of 3
	/// hidden and excluded, the map is 0 to 0 and 1 to 2. Including hidden slides gives the
	/// identity map.
	/// </summary>
	private Dictionary<int, int> CreatePageToSlideMap(bool includeHidden)
	{
		Dictionary<int, int> map = new Dictionary<int, int>();
		if (includeHidden)
		{
			for (int i = 0; i < this.GetDocument().Slides.Count; i++)
			{
				map.Add(i, i);
			}
		}
		else
		{
			int pageIndex = 0;
			for (int i = 0; i < this.GetDocument().Slides.Count; i++)
			{
				if (!this.GetDocument().Slides[i].Hidden)
				{
					map.Add(pageIndex++, i);
				}
			}
		}
		return map;
	}
	public int GetPresentationPageIndex(int pageNumber)
	{
		// In the map example, page 2 gives slide index 2. Page 3 throws, because key 2 is absent.
		int num = pageNumber - 1;
		bool flag = !this.PageToSlideMap.ContainsKey(num);
		if (flag)
		{
			throw new InvalidOperationException(string.Format("Page {0} does not exist.", pageNumber));
		}
		return this.PageToSlideMap[num];
	}
	private List<IShape> CollectShapesToRemove(ISlide slide)
	{
		List<IShape> list = new List<IShape>();
		// A shape is removed if it is hidden, is an audio frame, or is a header or footer
		// placeholder.
		for (int i = 0; i < slide.Shapes.Count; i++)
		{
			IShape shape = slide.Shapes[i];
			bool hidden = shape.Hidden;
			if (hidden)
			{
				list.Add(shape);
			}
			else
			{
				bool flag = shape is AudioFrame;
				if (flag)
				{
					list.Add(shape);
				}
				else
				{
					IPlaceholder placeholder = shape.Placeholder;
					bool flag2 = placeholder != null;
					if (flag2)
					{
						bool flag3 = placeholder.Type == PlaceholderType.Footer || placeholder.Type == PlaceholderType.Header;
						if (flag3)
						{
							list.Add(shape);
						}
					}
				}
			}
		}
		return list;
	}
	private void ClearCommentAuthors()
	{
		bool flag = this.GetDocument().CommentAuthors != null;
		if (flag)
		{
			this.GetDocument().CommentAuthors.Clear();
		}
	}
	private void StoreCommentAuthorsAsOption()
	{
		bool flag = this.GetDocument().CommentAuthors != null;
		if (flag)
		{
			this.CommentAuthorsDirty = this.GetDocument().CommentAuthors.ToArray();
		}
	}
	private void RestoreCommentAuthors()
	{
		// Each saved author is added again with its comments' text, slide, position and time. The
		// array is then emptied so a later restore adds nothing twice.
		ICommentAuthor[] commentAuthorsDirty = this.CommentAuthorsDirty;
		foreach (ICommentAuthor commentAuthor in commentAuthorsDirty)
		{
			ICommentAuthor commentAuthor2 = this.GetDocument().CommentAuthors.AddAuthor(commentAuthor.Name, commentAuthor.Initials);
			foreach (IComment comment in commentAuthor.Comments)
			{
				commentAuthor2.Comments.AddComment(comment.Text, comment.Slide, comment.Position, comment.CreatedTime);
			}
		}
		this.CommentAuthorsDirty = new ICommentAuthor[0];
	}
	private Aspose.Slides.LoadOptions CreateLoadOptions(GalnoRas.Viewer.Options.LoadOptions loadOptions)
	{
		return new Aspose.Slides.LoadOptions
		{
			LoadFormat = (NotesPageRenderer.LoadFormatDictionary.ContainsKey(this.FileType()) ? NotesPageRenderer.LoadFormatDictionary[this.FileType()] : LoadFormat.Auto),
			ResourceLoadingCallback = ResourceLoaderFactory.CreateResourceLoader(loadOptions, this.GetLogger())
		};
	}
	protected override GalnoRas.Viewer.Results.ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		List<GalnoRas.Viewer.Results.Page> pages = this.CreatePages(cancellationToken);
		return new GalnoRas.Viewer.Results.ViewInfo(this.FileType(), pages);
	}
	private List<GalnoRas.Viewer.Results.Page> CreatePages(CancellationToken cancellationToken)
	{
		// Every page shares one size, widened like GetOutputSize. A page is marked invisible when
		// its slide is hidden, and cancellation is checked before each page.
		FrameSize slideSize = this.GetSlideSize();
		bool renderComments = this.RenderComments;
		if (renderComments)
		{
			slideSize = new FrameSize(slideSize.GetWidth() + 300, slideSize.GetHeight());
		}
		List<GalnoRas.Viewer.Results.Page> list = new List<GalnoRas.Viewer.Results.Page>();
		for (int i = 1; i <= this.PageCount(); i++)
		{
			CancellationHelper.ThrowIfCancelled(cancellationToken, this.GetLogger());
			bool pageIsVisible = !this.GetDocument().Slides[this.GetPresentationPageIndex(i)].Hidden;
			list.Add(new GalnoRas.Viewer.Results.Page(i, pageIsVisible, slideSize.GetWidth(), slideSize.GetHeight()));
		}
		return list;
	}
}
