// Stands in for the diagram library's image save options: one page rendered by poppler's pdftocairo.
namespace Aspose.Diagram.Saving
{
    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFileFormat saveFormat) : base(saveFormat)
        {
            this.Resolution = 96;
            this.Scale = 1f;
        }

        /// <summary>
        /// Pixels per inch of the page at scale 1.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// Kept for the caller; the renderer always draws anti-aliased.
        /// </summary>
        public CompositingQuality CompositingQuality { get; set; }

        /// <summary>
        /// 0-based index of the page rendered.
        /// </summary>
        public int PageIndex { get; set; }

        public float Scale { get; set; }
    }

    public enum CompositingQuality
    {
        Default,
        HighQuality,
    }
}
