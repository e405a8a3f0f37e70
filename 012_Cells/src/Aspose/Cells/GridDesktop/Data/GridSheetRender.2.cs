using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace Aspose.Cells.GridDesktop.Data
{
    /// <summary>
    /// This is class which aims to provide convenient method 
    /// for Printing or Ouput an Image obviously.
    /// </summary>
    public class GridSheetRender
    {
        /// <summary>
        /// Every public member forwards to this one renderer, built from the sheet and options
        /// given at construction.
        /// </summary>
        private ImageDecoder renderer;

        /// <summary>
        /// Constructor of <see cref="GridSheetRender"/>.
        /// </summary>
        /// <param name="worksheet">The worksheet object</param>
        /// <param name="options">Image or Print Options</param>
        public GridSheetRender(Worksheet worksheet,  GridImageOrPrintOptions options)
        {
            // Options are converted once here, so changing the grid options object afterwards does
            // not affect this renderer.
            renderer = new ImageDecoder(worksheet.GetSheetModel(), options.GetImageOrPrintOptions());
        }
        /// <summary>
        /// Gets the count of page image to be output.
        /// </summary>
        public int PageCount
        {
            get
            {
                // This count sets the valid range for pageIndex in the ToImage and GetPageSizeInch
                // calls.
                return renderer.GetPageCount();
            }
        }
        /// <summary>
        /// Gets the scale of the printing.
        /// </summary>
        public double PageScale
        {
            get
            {
                // The scale comes from the renderer built with the constructor's options, not from
                // any later state.
                return renderer.GetPageScale();
            }
        }
        /// <summary>
        /// Returns the size of page in inch.
        /// </summary>
        /// <param name="pageIndex">The page index</param>
        /// <returns></returns>
        public float[] GetPageSizeInch(int pageIndex)
        {
            // The result is an array rather than a size struct; callers index it for the page
            // dimensions.
            return renderer.GetPageSizeInch(pageIndex);
        }
        /// <summary>
        /// Outputs the page as an image to a canvas like a Graphic context.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="g">Graphic context</param>
        /// <param name="x">The x-axis coordinate.</param>
        /// <param name="y">The y-axis coordinate.</param>
        /// <param name="width">The width of image to be desired.</param>
        /// <param name="height">The height of image to be desired.</param>
        public void ToImage(int pageIndex, Graphics g, float x, float y, float width, float height)
        {
            // Width and height give the requested output size on the graphics context, starting at
            // (x, y).
            renderer.ToImage(pageIndex, g, x, y, width, height);
        }
        /// <summary>
        /// Outputs the page as an image to a canvas like a Graphic context.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="g">Graphic context</param>
        /// <param name="x">The x-axis coordinate.</param>
        /// <param name="y">The y-axis coordinate.</param>
        public void ToImage(int pageIndex, Graphics g, float x, float y)
        {
            // Passing -1 for width and height is how this overload differs from the sized one; the
            // renderer receives that pair in place of an explicit size.
            renderer.ToImage(pageIndex, g, x, y, -1, -1);
        }
        /// <summary>
        /// Save the page as an image file.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="fileName">The image file name to be saved.</param>
        public void ToImage(int pageIndex, string fileName)
        {
            renderer.ToImage(pageIndex, fileName);
        }
        /// <summary>
        /// Saves the page as an image to a stream.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <param name="stream">The stream to be saved.</param>
        public void ToImage(int pageIndex, Stream stream)
        {
            renderer.ToImage(pageIndex, stream);
        }
        /// <summary>
        /// Saves the page as an image to bitmap object.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>output bitmap object.</returns>
        public Bitmap ToImage(int pageIndex)
        {
            // A new Bitmap is returned to the caller, who is then responsible for disposing it.
            return renderer.ToImage(pageIndex);
        }
        /// <summary>
        /// Saves the worksheet to a tiff image.
        /// </summary>
        /// <param name="stream">The stream to be saved.</param>
        public void ToTiff(Stream stream)
        {
            // Unlike ToImage, the TIFF methods take no page index and write the whole worksheet.
            renderer.ToTiff(stream);
        }
        /// <summary>
        /// Saves the worksheet to a tiff image.
        /// </summary>
        /// <param name="filename">The filename to be saved.</param>
        public void ToTiff(string filename)
        {
            renderer.ToTiff(filename);
        }
        /// <summary>
        /// Outputs the worksheet to a printer.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        public void ToPrinter(string printerName)
        {
            // This overload calls ToPrinter2, while the overload with a job name calls ToPrinter,
            // so the two follow different renderer paths.
            renderer.ToPrinter2(printerName);
        }
        /// <summary>
        /// Outputs the worksheet to a printer.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        /// <param name="jobName">The job name.</param>
        public void ToPrinter(string printerName, string jobName)
        {
            renderer.ToPrinter(printerName, jobName);
        }
        /// <summary>
        /// Outputs the worksheet to a printer.
        /// </summary>
        /// <param name="printerSettings">The printer object.</param>
        public void ToPrinter(PrinterSettings printerSettings)
        {
            // The caller's PrinterSettings are passed through as given.
            renderer.ToPrinter(printerSettings);
        }
        /// <summary>
        /// Outputs the worksheet to a printer.
        /// </summary>
        /// <param name="printerSettings">The printer object.</param>
        /// <param name="jobName">The job name.</param>
        public void ToPrinter(PrinterSettings printerSettings, string jobName)
        {
            renderer.ToPrinter(printerSettings, jobName);
        }
    }

}
