using Aspose.Cells.GridDesktop;
using System.Drawing.Printing;
using System.Drawing;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a render object for perform rendering task.
	/// </summary>
	public class GridSheetRender
	{
		/// <summary>
		/// Created once per render object. Every output method below uses this same engine and the
		/// settings it was built with.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SheetRenderEngine renderEngine;

		/// <summary>
		/// Initializes a new instance of the GridSheetRender class.
		/// </summary>
		public GridSheetRender(Worksheet worksheet, GridImageOrPrintOptions options)
		{
			this.renderEngine = new SheetRenderEngine(worksheet.GetSheetData(), options.GetImageSettings());
		}

		/// <summary>
		/// Gets page count.
		/// </summary>
		public int PageCount
		{
			get
			{
				// The methods that take a page index expect a one-based index, so the first page
				// is 1, not 0.
				return this.renderEngine.aimf();
			}
		}

		/// <summary>
		/// Gets the scale of the page in image. 
		/// </summary>
		public double PageScale
		{
			get
			{
				return this.renderEngine.aimg();
			}
		}

		/// <summary>
		/// Gets the width and height of the specified page.
		/// </summary>
		/// <param name="pageIndex">one based index of the page.</param>
		public float[] GetPageSizeInch(int pageIndex)
		{
			// Returns the width and height in inches as an array. pageIndex is one based, like the
			// other page methods.
			return this.renderEngine.aimf(pageIndex);
		}

		/// <summary>
		/// Outputs the image for the specified page to the specified graphics context.
		/// </summary>
		/// <param name="pageIndex">The one based index of the page.</param>
		/// <param name="g">The graphics context.</param>
		/// <param name="x">The drawing destination x coordinate.</param>
		/// <param name="y">The drawing destination y coordinate.</param>
		/// <param name="width">The width of the image of the page.</param>
		/// <param name="height">The height of the image of the page.</param>
		public void ToImage(int pageIndex, Graphics g, float x, float y, float width, float height)
		{
			this.renderEngine.aimf(pageIndex, g, x, y, width, height);
		}

		/// <summary>
		/// Outputs the image for the specified page to the specified graphics context.
		/// </summary>
		/// <param name="pageIndex">The one based index of the page.</param>
		/// <param name="g">The graphics context.</param>
		/// <param name="x">The drawing destination x coordinate.</param>
		/// <param name="y">The drawing destination y coordinate.</param>
		public void ToImage(int pageIndex, Graphics g, float x, float y)
		{
			// Passes -1f for width and height, which is what this overload sends when the caller
			// gives no page size.
			this.renderEngine.aimf(pageIndex, g, x, y, -1f, -1f);
		}

		/// <summary>
		/// Save the image for the specified page to a file.
		/// </summary>
		/// <param name="pageIndex">The one based index of the page.</param>
		/// <param name="fileName">Path and file name stream will be written to. </param>
		public void ToImage(int pageIndex, string fileName)
		{
			this.renderEngine.aimf(pageIndex, fileName);
		}

		/// <summary>
		/// Save the image for the specified page to a stream.
		/// </summary>
		/// <param name="pageIndex">The one based index of the page.</param>
		/// <param name="stream">Stream to which the image is saved. </param>
		public void ToImage(int pageIndex, System.IO.Stream stream)
		{
			this.renderEngine.aimf(pageIndex, stream);
		}

		/// <summary>
		/// Render the specific page and write the image to a new Bitmap instance.
		/// </summary>
		/// <param name="pageIndex">The one based index of the page.</param>
		/// <returns>The Bitmap instance included the image of the specific page.</returns>
		public Bitmap ToImage(int pageIndex)
		{
			// The returned Bitmap is a new instance owned by the caller, who should dispose it.
			return this.renderEngine.aimi(pageIndex);
		}
		
		/// <summary>
		/// Save all the pages to a stream as a one page per frame multi-page TIFF image.
		/// </summary>
		/// <param name="stream">Stream to which the image is saved.</param>
		public void ToTiff(System.IO.Stream stream)
		{
			// Writes every page as its own frame into a single TIFF image.
			this.renderEngine.aimf(stream);
		}
		
		/// <summary>
		/// Save all the pages to a file as a one page per frame multi-page TIFF image.
		/// </summary>
		/// <param name="filename">Path and file name stream will be written to. </param>
		public void ToTiff(string filename)
		{
			this.renderEngine.aimf(filename);
		}
		
		
		/// <summary>
		/// Send all the pages to printer.
		/// </summary>
		/// <param name="printerName">Printer device name.</param>
		public void ToPrinter(string printerName)
		{
			// Only the printer name is given here. The job name is left to the engine.
			this.renderEngine.aimh(printerName);
		}

		/// <summary>
		/// Send all the pages to printer.
		/// </summary>
		/// <param name="printerName">Printer device name.</param>
		/// <param name="jobName">Job name.</param>
		public void ToPrinter(string printerName, string jobName)
		{
			this.renderEngine.aimf(printerName, jobName);
		}
		
		/// <summary>
		/// Send all the pages to printer.
		/// </summary>
		/// <param name="printerSettings">A System.Drawing.Printing.PrinterSettings that represents printer device name.</param>
		public void ToPrinter(PrinterSettings printerSettings)
		{
			// The printer and its options come from the PrinterSettings passed in.
			this.renderEngine.aimf(printerSettings);
		}

		/// <summary>
		/// Send all the pages to printer.
		/// </summary>
		/// <param name="printerSettings">A System.Drawing.Printing.PrinterSettings that represents printer device name.</param>
		/// <param name="jobName">Job name.</param>
		public void ToPrinter(PrinterSettings printerSettings, string jobName)
		{
			this.renderEngine.aimf(printerSettings, jobName);
		}
	}
}
