/*
 * Holds viewer window options and page-box choices and writes them as one entry, emitting only
 * values that differ from the defaults. Booleans are written only when true, each box only when it
 * is not CropBox, and the page mode only when HasPageMode is set and the mode is not UseNone.
 * SetPageMode is the only setter that checks its input.
 */
using System;

internal sealed class ViewerPreferences: ContentNodeBase
{
	internal ViewerPreferences(RenderContext2 context): base(context) { }

	private bool hasPageMode;
	private bool hideToolbar;
	private bool hideMenubar;
	private bool hideWindowUi;
	private bool fitWindow;
	private bool centerWindow;
	private bool displayDocTitle;
	private PageBoxType mediaBox = DefaultBox;
	private PageBoxType bleedBox = DefaultBox;
	private PageBoxType trimBox = DefaultBox;
	private PageBoxType artBox = DefaultBox;
	private PageMode pageMode = DefaultPageMode;

	/// <summary>
	/// These defaults also decide omission in Write: a box set back to CropBox is left out.
	/// </summary>
	private static readonly PageBoxType DefaultBox = PageBoxType.CropBox;
	private static readonly PageMode DefaultPageMode = PageMode.UseNone;

	public bool GetDisplayDocTitle()
	{
		return displayDocTitle;
	}

	public void SetDisplayDocTitle(bool value)
	{
		displayDocTitle = value;
	}

	public bool GetCenterWindow()
	{
		return centerWindow;
	}

	public void SetCenterWindow(bool value)
	{
		centerWindow = value;
	}

	public bool GetFitWindow()
	{
		return fitWindow;
	}

	public void SetFitWindow(bool value)
	{
		fitWindow = value;
	}

	public bool GetHideWindowUi()
	{
		return hideWindowUi;
	}

	public void SetHideWindowUi(bool value)
	{
		hideWindowUi = value;
	}

	public bool GetHideMenubar()
	{
		return hideMenubar;
	}

	public void SetHideMenubar(bool value)
	{
		hideMenubar = value;
	}

	public bool GetHideToolbar()
	{
		return hideToolbar;
	}

	public void SetHideToolbar(bool value)
	{
		hideToolbar = value;
	}

	public PageMode GetPageMode()
	{
		return pageMode;
	}

	public void SetPageMode(PageMode value)
	{
		// Only these four modes are accepted; any other value, including an undefined cast
		// integer, throws before pageMode changes.
		if (value != PageMode.UseNone && value != PageMode.UseOutlines && value != PageMode.UseThumbs && value != PageMode.UseOC)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312807921));
		}

		pageMode = value;
	}

	internal bool HasPageMode()
	{
		return hasPageMode;
	}

	/// <summary>
	/// Write emits pageMode only when this flag is set, and SetPageMode does not set it, so both
	/// calls are needed.
	/// </summary>
	internal void SetHasPageMode(bool value)
	{
		hasPageMode = value;
	}

	public PageBoxType GetArtBox()
	{
		return artBox;
	}

	/// <summary>
	/// Box setters accept any PageBoxType without checks, unlike SetPageMode.
	/// </summary>
	public void SetArtBox(PageBoxType value)
	{
		artBox = value;
	}

	public PageBoxType GetTrimBox()
	{
		return trimBox;
	}

	public void SetTrimBox(PageBoxType value)
	{
		trimBox = value;
	}

	public PageBoxType GetBleedBox()
	{
		return bleedBox;
	}

	public void SetBleedBox(PageBoxType value)
	{
		bleedBox = value;
	}

	public PageBoxType GetMediaBox()
	{
		return mediaBox;
	}

	public void SetMediaBox(PageBoxType value)
	{
		mediaBox = value;
	}

	public override void Write(IndexWriter writer)
	{
		// The entry is registered first, its keys go between bfeo and bfep, and WriteFooter closes
		// it.
		writer.WriteEntry(this);
		writer.bfeo();
		if (mediaBox != DefaultBox)
		{
			writer.bfeq(StringDecoder.DecodeString(312807859), PdfEnumNames.BoxTypeName(mediaBox));
		}

		if (bleedBox != DefaultBox)
		{
			writer.bfeq(StringDecoder.DecodeString(312807744), PdfEnumNames.BoxTypeName(bleedBox));
		}

		if (trimBox != DefaultBox)
		{
			writer.bfeq(StringDecoder.DecodeString(312807761), PdfEnumNames.BoxTypeName(trimBox));
		}

		if (artBox != DefaultBox)
		{
			writer.bfeq(StringDecoder.DecodeString(312807777), PdfEnumNames.BoxTypeName(artBox));
		}

		// Example: SetPageMode(UseOutlines) alone writes nothing; adding SetHasPageMode(true)
		// writes the mode's name; UseNone is never written.
		if (hasPageMode && pageMode != DefaultPageMode)
		{
			writer.bfeq(StringDecoder.DecodeString(312807793), PdfEnumNames.PageModeName(pageMode));
		}

		// False and never-set look the same in the output, since only true values are written.
		if (hideToolbar)
		{
			writer.bfeq(StringDecoder.DecodeString(312807698), hideToolbar);
		}

		if (hideMenubar)
		{
			writer.bfeq(StringDecoder.DecodeString(312807741), hideMenubar);
		}

		if (hideWindowUi)
		{
			writer.bfeq(StringDecoder.DecodeString(312807625), hideWindowUi);
		}

		if (fitWindow)
		{
			writer.bfeq(StringDecoder.DecodeString(312807638), fitWindow);
		}

		if (centerWindow)
		{
			writer.bfeq(StringDecoder.DecodeString(312807650), centerWindow);
		}

		if (displayDocTitle)
		{
			writer.bfeq(StringDecoder.DecodeString(312807665), displayDocTitle);
		}

		writer.bfep();
		writer.WriteFooter();
	}
}
