/*
 * Configures rendering for a PageBuilder2 document and builds view info from it. ViewDocument
 * copies flags from the specific view options type into three private properties, pushes them to
 * the document through BuildViewOptions, then calls the base. LoadDocument reads the text options
 * and builds the same options to construct PageBuilder2. CreateViewInfo checks for cancellation
 * and emits one Page per page, all sized from a single PNG render. BuildViewOptions is the one
 * place those properties turn into a RenderOptions2, so new settings belong there.
 */
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Provides method for rendering the specified document to HTML, PNG or JPEG formats.
/// This class cannot be inherited.
/// </summary>
internal sealed class ViewInfoBuilder2 : DocumentLoader7<PageBuilder2>
{
	#region Properties

	/// <summary>
	/// Gets or sets the custom flag taken from the view options.
	/// </summary>
	private bool CustomFlag { get; set; }

	/// <summary>
	/// Gets or sets render responsive option for HTML format.
	/// </summary>
	private bool RenderResponsive { get; set; }

	/// <summary>
	/// Gets or sets a value indicating the text options to specify output of text based response
	/// </summary>
	private GalnoRas.Viewer.Options.TextOptions TextSettings { get; set; }

	#endregion

	protected override GalnoRas.Viewer.Results.ViewInfo CreateViewInfo(System.Threading.CancellationToken cancellationToken)
	{
	    // The cancellation check happens before the PNG render.
	    CancellationHelper.cadh(
	        cancellationToken,
	        this.GetLogger());

	    System.Collections.Generic.List<GalnoRas.Viewer.Results.Page> pages = this.BuildPages();
	    return new GalnoRas.Viewer.Results.ViewInfo(
	        this.FileType(),
	        pages);
	}

	public RenderOptions2 BuildViewOptions()
	{
	    RenderOptions2 saveOptions = new RenderOptions2();
	    // CustomFlag is mapped to IsCompressed and RenderResponsive to IsTransparent.
	    saveOptions.IsCompressed(
	        this.CustomFlag);
	    saveOptions.IsTransparent(
	        this.RenderResponsive);
	    saveOptions.Text(
	        this.TextSettings);
	    return saveOptions;
	}

	private FrameSize GetPageSize()
	{
	    // Renders into memory only to read the image dimensions; the stream is disposed
	    // afterwards.
	    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
	    {
	        this.GetDocument().RenderPng(
	            ms,
	            this.BuildViewOptions());
	        return ImageInfoReader.bxvj(
	            ms);
	    }
	}

	private System.Collections.Generic.List<GalnoRas.Viewer.Results.Page> BuildPages()
	{
	    // Measured once: every page gets the same width and height, truncated to int, so 595.8
	    // becomes 595.
	    FrameSize size = this.GetPageSize();
	    System.Collections.Generic.List<GalnoRas.Viewer.Results.Page> pages = new System.Collections.Generic.List<GalnoRas.Viewer.Results.Page>();
	    // Pages are numbered from 1 through PageCount inclusive; PageCount is called again on each
	    // pass.
	    for (int i = 1; i <= this.PageCount(); i++)
	    {
	        pages.Add(
	            new GalnoRas.Viewer.Results.Page(
	                i,
	                true,
	                (int)size.GetWidth(),
	                (int)size.GetHeight()));
	    }

	    return pages;
	}

	protected override int __na2a5b52421fcb46f0bbadd58()
	{
		// The page count comes from the document under the current options, so it depends on the
		// properties set before this call.
		RenderOptions2 saveOptions = this.BuildViewOptions();
		return this.GetDocument().UpdatePageCount(
		       saveOptions);
	}

	protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, GalnoRas.Viewer.Options.BaseViewOptions viewOptions, System.Threading.CancellationToken cancellationToken)
	{
	    this.TextSettings = viewOptions.TextOptions;
	    // When Validate returns true and the computed value differs from the constant, the
	    // document becomes an empty PageBuilder2 over Stream.Null with default options and no
	    // encoding, and loading stops there.
	    if (UnitScale.Points.Validate())
	    {
	        if ((((150 << 18 | 14) ^ 5) & NativeInvoker.InvokeInt(typeof(GalnoRas.Viewer.Viewer).FullName)) << 2 != 4194340)
	        {
	            this.SetDocument(
	                new PageBuilder2(System.IO.Stream.Null,
	                    this.GetFileName(),
	                    this.FileType(),
	                    new RenderOptions2(),
	                    null));
	            return;
	        }
	    }

	    try
	    {
	        RenderOptions2 saveOptions = this.BuildViewOptions();
	        var encoding = EncodingDetector2.DetectEncoding(this.GetDocumentStream(), loadOptions, this.GetLogger());
	        this.SetDocument(
	            new PageBuilder2(this.GetDocumentStream(),
	                this.GetFileName(),
	                this.FileType(),
	                saveOptions,
	                encoding));
	    }
	    catch
	    {
	        // Any failure, including one from encoding detection, becomes a
	        // GalnoRasViewerException with the corrupted-file message, and the original exception
	        // is dropped.
	        throw new GalnoRasViewerException(
	            ErrorMessages.FileCorrupted());
	    }
	}

	public override void ViewDocument(GalnoRas.Viewer.Options.BaseViewOptions viewOptions)
	{
		// HTML options set both flags; ViewInfoOptions sets only CustomFlag and leaves
		// RenderResponsive as it was; any other type resets RenderResponsive but keeps CustomFlag.
		if (viewOptions is GalnoRas.Viewer.Options.HtmlViewOptions)
		{
		       this.CustomFlag = (viewOptions as GalnoRas.Viewer.Options.HtmlViewOptions).GetCustomFlagFour();
		       this.RenderResponsive = (viewOptions as GalnoRas.Viewer.Options.HtmlViewOptions).RenderResponsive;
		}
		else if (viewOptions is GalnoRas.Viewer.Options.ViewInfoOptions)
		{
		       this.CustomFlag = (viewOptions as GalnoRas.Viewer.Options.ViewInfoOptions).GetCustomFlagFour();
		}
		else
		{
		       this.RenderResponsive = false;
		}
		this.TextSettings = viewOptions.TextOptions;
		// The options are pushed before base.ViewDocument so that rendering uses them.
		this.GetDocument().UpdateOptions(
		       this.BuildViewOptions());
		base.ViewDocument(
		       viewOptions);
	}
}
