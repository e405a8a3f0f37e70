/*
 * Renders one spreadsheet page per call into a stream. It uses either the library's defaults or
 * image options that are built once and cached in imageOptions.
 */
using System.IO;
using Aspose.Cells.Rendering;
using Aspose.Cells.Drawing;

/// <summary>
/// Renders spreadsheet pages to images.
/// </summary>
internal sealed class SpreadsheetImageRenderer : ImageWriterBase
{
	private Aspose.Cells.Rendering.ImageOrPrintOptions imageOptions;
	private readonly PrintRangeUtility rangeUtility;
	private PrintRangeUtility GetRangeUtility(  ) {
		SpreadsheetImageRenderer a = this;
		PrintRangeUtility c = a.rangeUtility;
		return c;
	}
	protected internal override void SaveSheet( int a, Stream b )
	{
		// The defaults mode renders the page directly and never builds the cached options.
		if ( CadSettings.SpreadsheetOptions.RenderWithDefaults() ) {
			GetRangeUtility().GetPage( a ).RenderImage( b );
			return;
		}
		SheetImageRenderer2 l = GetRangeUtility().GetPage( a );
		Aspose.Cells.Rendering.ImageOrPrintOptions c = GetImageOptions();
		l.RenderToImage( b, c );
	}
	private Aspose.Cells.Rendering.ImageOrPrintOptions GetImageOptions(  )
	{
		// Built on first use only, so later changes to CadSettings don't reach options already
		// cached.
		if ( imageOptions == null ) {
			imageOptions = new Aspose.Cells.Rendering.ImageOrPrintOptions(  );
			imageOptions.ImageType = ((Aspose.Cells.Drawing.ImageType) 6);
			imageOptions.OnePagePerSheet = true;
			imageOptions.TextCrossType = PrintRangeUtility.ToTextCrossType( CadSettings.SpreadsheetOptions.TextOverflowMode );
			// The workbook default-font check is turned off only when a default font name is
			// configured.
			if ( !string.IsNullOrEmpty( CadSettings.DefaultFontName ) ) {
				imageOptions.DefaultFont = CadSettings.DefaultFontName;
				imageOptions.CheckWorkbookDefaultFont = false;
			}
		}
		return imageOptions;
	}
}
