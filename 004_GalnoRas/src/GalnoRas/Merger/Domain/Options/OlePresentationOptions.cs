/*
 * Holds four placement values for importing an OLE presentation document, each a plain read-write
 * property over its own field; all other import parameters come from ImportDocumentOptions.
 */
namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents class holds document options for import OLE presentation document
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OlePresentationOptions : ImportDocumentOptions, IOlePresentationOptions
    {
        #region Properties

        /// <summary>
        /// No constructor assigns these fields, so each stays zero until its setter is called.
        /// </summary>
        private int x;
        public int X { get => x; set => x = value; }

        private int y;
        public int Y { get => y; set => y = value; }

        private int width;
        public int Width { get => width; set => width = value; }

        private int height;
        public int Height { get => height; set => height = value; }
        #endregion
    }
}
