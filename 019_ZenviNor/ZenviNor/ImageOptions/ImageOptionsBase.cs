namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Output options of Image.Save.
    /// </summary>
    public abstract class ImageOptionsBase
    {
        /// <summary>
        /// How a vector drawing is laid on the output page.
        /// </summary>
        public VectorRasterizationOptions VectorRasterizationOptions { get; set; }
    }

    public class PdfOptions : ImageOptionsBase
    {
    }

    public class VectorRasterizationOptions
    {
        /// <summary>
        /// Output page width in points; 0 takes the drawing's own width.
        /// </summary>
        public float PageWidth { get; set; }

        /// <summary>
        /// Output page height in points; 0 takes the drawing's own height.
        /// </summary>
        public float PageHeight { get; set; }

        /// <summary>
        /// Page colour; unset leaves the page blank (white paper).
        /// </summary>
        public Color BackgroundColor { get; set; }
    }

    public class CadRasterizationOptions : VectorRasterizationOptions
    {
        /// <summary>
        /// Scales the drawing to fill the page; otherwise it keeps its size and is centred.
        /// </summary>
        public bool AutomaticLayoutsScaling { get; set; }

        /// <summary>
        /// Kept for the caller: entities are drawn in their own colours (UseObjectColor).
        /// </summary>
        public ZenviNor.FileFormats.Cad.CadDrawTypeMode DrawType { get; set; }
    }
}
