using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents the print preview object of the fixed size worksheet.
	/// </summary>
	public class GridSheetPrintingPreview
	{
		/// <summary>
		/// Built once in the constructor from the sheet data and the image settings.
		/// EvaluatedPageCount reads from this engine on each access.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PrintPreviewEngine previewEngine;

		/// <summary>
		/// Initializes a new instance of the GridSheetPrintingPreview class.
		/// </summary>
		/// <param name="sheet">The sheet to display.</param>
		/// <param name="options">The image or print options adopted for printing.</param>
		public GridSheetPrintingPreview(Worksheet sheet, GridImageOrPrintOptions options)
		{
			this.previewEngine = new PrintPreviewEngine(sheet.GetSheetData(), options.GetImageSettings());
		}

		/// <summary>
		/// Gets the page count of the work sheet.
		/// </summary>
		public int EvaluatedPageCount
		{
			get
			{
				return this.previewEngine.bbjt();
			}
		}
	}
}
