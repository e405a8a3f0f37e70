/*
 * Renders one worksheet, or a cell range of it, through Aspose.Cells to an image or a saved
 * workbook, and measures its first page in pixels. The first two constructors give only a sheet
 * and a range; their methods call PrepareSheet and then build a fresh SheetRender. The third
 * constructor carries ready-made image options, a renderer and a page index, which RenderImage,
 * RenderImageWithQuality and GetPageSizePixels use directly without preparing the sheet. Rendering
 * failures from Aspose.Cells or external graphics calls are rethrown as a GalnoRasViewerException
 * that advises partial rendering.
 */
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Viewer.Exceptions;

internal sealed class SheetImageRenderer2
{
	private const string ImageSizeErrorMessage = "Failed to create image due to image size. Use 'SpreadsheetOptions.ForSplitSheetIntoPages()' or 'SpreadsheetOptions.ForRenderingByPageBreaks()' for partial worksheet rendering.";
	private const double ScreenDpi = 96d;

	private readonly Worksheet _worksheet;
	private readonly int _sheetIndex;
	private readonly Range _range;
	private readonly bool _isEntireSheet;
	private readonly ImageOrPrintOptions _imageOptions;
	private readonly SheetRender _sheetRender;
	private readonly int _pageIndex;

	public SheetImageRenderer2(int sheetIndex, Worksheet worksheet)
	{
		_sheetIndex = sheetIndex;
		_worksheet = worksheet;
		_isEntireSheet = true;
		// Whole-sheet mode keeps the sheet's maximum display range for GetRange and ToString,
		// while PrepareSheet clears the print area instead.
		_range = worksheet.Cells.MaxDisplayRange;
	}

	public SheetImageRenderer2(int sheetIndex, Worksheet worksheet, Range range)
	{
		_sheetIndex = sheetIndex;
		_worksheet = worksheet;
		_isEntireSheet = false;
		_range = range;
	}

	public SheetImageRenderer2(int sheetIndex, Worksheet worksheet, Range range, ImageOrPrintOptions imageOptions, SheetRender sheetRender, int pageIndex)
	{
		_sheetIndex = sheetIndex;
		_worksheet = worksheet;
		_isEntireSheet = false;
		_range = range;
		_imageOptions = imageOptions;
		_sheetRender = sheetRender;
		_pageIndex = pageIndex;
	}

	public Worksheet GetSheet()
	{
		return _worksheet;
	}

	public string GetSheetName()
	{
		return GetSheet().Name;
	}

	public int GetSheetIndex()
	{
		return _sheetIndex;
	}

	public Range GetRange()
	{
		return _range;
	}

	public bool IsEntireSheet()
	{
		return _isEntireSheet;
	}

	public ImageOrPrintOptions GetImageOptions()
	{
		return _imageOptions;
	}

	public SheetRender GetSheetRender()
	{
		return _sheetRender;
	}

	public int GetPageIndex()
	{
		return _pageIndex;
	}

	/// <summary>
	/// Must run before saving or building a SheetRender. It makes this sheet selected and active;
	/// an empty print area covers the whole sheet, while a range limits output to its address.
	/// </summary>
	private void PrepareSheet()
	{
		GetSheet().IsSelected = true;
		GetSheet().Workbook.Worksheets.ActiveSheetIndex = GetSheet().Index;
		GetSheet().PageSetup.PrintArea = IsEntireSheet() ? string.Empty : GetRange().Address;
	}

	public void SaveWorkbook(Stream stream, SaveOptions saveOptions)
	{
		PrepareSheet();
		GetSheet().Workbook.Save(stream, saveOptions);
	}

	public void RenderToImage(Stream stream, ImageOrPrintOptions imageOptions)
	{
		PrepareSheet();
		// Renders page 0 of a new renderer built from the supplied options.
		SheetRender render = new SheetRender(GetSheet(), imageOptions);
		try
		{
			render.ToImage(0, stream);
		}
		catch (CellsException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
		catch (ExternalException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
	}

	/// <summary>
	/// Needs the third constructor, because the options and renderer are null otherwise. The PNG
	/// type is written into the shared options object before the page is drawn.
	/// </summary>
	public void RenderImage(Stream stream)
	{
		try
		{
			GetImageOptions().ImageType = Aspose.Cells.Drawing.ImageType.Png;
			GetSheetRender().ToImage(GetPageIndex(), stream);
		}
		catch (CellsException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
		catch (ExternalException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
	}

	public void RenderImageWithQuality(Stream stream, int quality)
	{
		try
		{
			GetImageOptions().ImageType = Aspose.Cells.Drawing.ImageType.Jpeg;
			GetImageOptions().Quality = quality;
			GetSheetRender().ToImage(GetPageIndex(), stream);
		}
		catch (CellsException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
		catch (ExternalException)
		{
			throw new GalnoRasViewerException(ImageSizeErrorMessage);
		}
	}

	public Pair7<int> GetPageDimensions(GalnoRas.Viewer.Options.SpreadsheetOptions options, string defaultFont)
	{
		PrepareSheet();
		ImageOrPrintOptions imageOptions = CreateImageOptions(options, defaultFont);
		SheetRender render = new SheetRender(GetSheet(), imageOptions);
		// A sheet with no printable pages reports 0 by 0 instead of asking for the size of page 0.
		if (render.PageCount == 0)
		{
			return new Pair7<int>(0, 0);
		}
		float[] size = render.GetPageSizeInch(0);
		int width = InchesToPixels(size[0], ScreenDpi);
		int height = InchesToPixels(size[1], ScreenDpi);
		return Pair7<int>.FromInts(width, height);
	}

	public Pair7<int> GetPageSizePixels()
	{
		if (GetSheetRender().PageCount == 0)
		{
			return new Pair7<int>(0, 0);
		}
		float[] size = GetSheetRender().GetPageSizeInch(0);
		int width = InchesToPixels(size[0], ScreenDpi);
		int height = InchesToPixels(size[1], ScreenDpi);
		return Pair7<int>.FromInts(width, height);
	}

	/// <summary>
	/// Truncates toward zero: at 96 DPI, 8.5 inches gives 816 pixels and 11.7 inches gives 1123.
	/// </summary>
	private static int InchesToPixels(double inches, double dpi)
	{
		return (int)(dpi * inches);
	}

	/// <summary>
	/// One page per sheet makes page 0 span the whole print area. A non-empty default font sets the
	/// fallback font and turns off the workbook default-font check.
	/// </summary>
	private ImageOrPrintOptions CreateImageOptions(GalnoRas.Viewer.Options.SpreadsheetOptions options, string defaultFont)
	{
		ImageOrPrintOptions imageOptions = new ImageOrPrintOptions();
		imageOptions.OnePagePerSheet = true;
		imageOptions.TextCrossType = PrintRangeUtility.ToTextCrossType(options.TextOverflowMode);
		if (!string.IsNullOrEmpty(defaultFont))
		{
			imageOptions.DefaultFont = defaultFont;
			imageOptions.CheckWorkbookDefaultFont = false;
		}
		return imageOptions;
	}

	public override string ToString()
	{
		return string.Format("Index: {0}, Range: {1}", GetSheetIndex(), GetRange().Address);
	}
}
