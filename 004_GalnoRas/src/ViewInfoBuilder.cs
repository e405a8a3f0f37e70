/*
 * Builds view information for a document rendered to a surface. ViewDocument stores a compression
 * flag and text options, and CreateViewOptions turns them into the render options used to prepare
 * the document, count pages and render. Page sizes come from one render into memory. Its frame
 * size is applied to every page, so all pages report the same width and height.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class ViewInfoBuilder : DocumentLoader7<RenderSurface>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool compressed;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TextOptions textOptions;

	private bool GetCompressed()
	{
		return this.compressed;
	}
	private void SetCompressed(bool value)
	{
		this.compressed = value;
	}

	private TextOptions GetTextOptions()
	{
		return this.textOptions;
	}
	private void SetTextOptions(TextOptions value)
	{
		this.textOptions = value;
	}

	protected override void LoadDocument(LoadOptions a, BaseViewOptions b, CancellationToken c)
	{
		// This loader and the three arguments go in one array to an invoker from ResourceLoader5,
		// together with the method stream it supplies.
		object[] l = new object[] { this, a, b, c };
		Invoker x = ResourceLoader5.GetInvoker();
		Stream y = ResourceLoader5.GetMethodStream();
		string @as = "_k!EkR@'JF";
		x.Invoke(y, @as, l);
	}

	public override void ViewDocument(BaseViewOptions a)
	{
		// Only HtmlViewOptions and ViewInfoOptions set the compressed flag; any other options type
		// keeps the value from an earlier call.
		if (a is HtmlViewOptions)
		{
			this.SetCompressed((a as HtmlViewOptions).GetCustomFlagFour());
		}
		else if (a is ViewInfoOptions)
		{
			this.SetCompressed((a as ViewInfoOptions).GetCustomFlagFour());
		}

		// Prepare runs before the text options are stored, so the options it receives carry the
		// text options from an earlier call, or null on the first call.
		GetDocument().Prepare(CreateViewOptions());

		SetTextOptions(
			a.TextOptions);

		base.ViewDocument(a);
	}

	private FrameSize GetFrameSize()
	{
		FrameSize b = default(FrameSize);
		using (MemoryStream cachedContentStream = new MemoryStream())
		{
			// Rendering into a memory stream serves only to read the frame size back from the
			// result.
			GetDocument().Render(cachedContentStream, CreateViewOptions());
			FrameSize a = ImageInfoReader.ReadFrameSize(cachedContentStream);
			FrameSize cached = a;
			b = cached;
		}

		return b;
	}

	protected override int CalculatePageCount()
	{
		RenderOptions2 information = this.CreateViewOptions();
		return GetDocument().GetPageCount(information);
	}

	protected override ViewInfo CreateViewInfo(CancellationToken a)
	{
		List<Page> pages = this.GetPages(a);
		return new ViewInfo(this.FileType(), pages);
	}

	private List<Page> GetPages(CancellationToken a)
	{
		CancellationHelper.ThrowIfCancellationRequested(a, GetLogger());

		FrameSize providerInfo = this.GetFrameSize();
		List<Page> pages = new List<Page>();

		// Pages are numbered from 1, so a PageCount of 3 yields pages 1, 2 and 3. Each page is
		// marked true and sized from the single frame, and cancellation is checked before each
		// one.
		for (int pageNumber = 1; pageNumber <= this.PageCount(); pageNumber++)
		{
			CancellationHelper.ThrowIfCancellationRequested(a, GetLogger());

			pages.Add(new Page(pageNumber, true, (int)providerInfo.GetWidth(), (int)providerInfo.GetHeight()));
		}

		return pages;
	}

	public RenderOptions2 CreateViewOptions()
	{
		RenderOptions2 information = new RenderOptions2();
		information.IsCompressed(this.GetCompressed());
		information.Text(this.GetTextOptions());
		// IsEnabled is set to true exactly when ViewerHandlerRegistry2 does not report the file
		// type as supported.
		information.IsEnabled(!ViewerHandlerRegistry2.IsSupported(this.FileType()));
		return information;
	}
}
