using Aspose.Slides.Export;


namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents the result rendering resolution.
    /// </summary>
    public class Resolution
    {
        /// <summary>
        /// Any int is accepted, including 0 and negatives.
        /// </summary>
        private int value;

        /// <summary>
        /// Represents the constructor for <c>Resolution</c> object.
        /// </summary>
        public Resolution(int value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Represents a 330 dpi pixel resolution.
        /// </summary>
        public static readonly Resolution Dpi330 = new Resolution(330);

        /// <summary>
        /// Represents a 220 dpi pixel resolution.
        /// </summary>
        public static readonly Resolution Dpi220 = new Resolution(220);

        /// <summary>
        /// Represents a 150 dpi pixel resolution.
        /// </summary>
        public static readonly Resolution Dpi150 = new Resolution(150);

        /// <summary>
        /// Represents a 96 dpi pixel resolution.
        /// </summary>
        public static readonly Resolution Dpi96 = new Resolution(96);

        /// <summary>
        /// Represents a 72 dpi pixel resolution.
        /// </summary>
        public static readonly Resolution Dpi72 = new Resolution(72);

        /// <summary>
        /// Represents a document resolution as is provided by the documents.
        /// </summary>
        public static readonly Resolution DocumentResolution = new Resolution(0);

        /// <summary>
        /// Gets custom resolution value.
        /// </summary>
        public int Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Private and called only from the constructor, so a Resolution cannot change after it is
        /// created.
        /// </summary>
        private void SetValue(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Rounds the value down to the nearest preset at or below it. For example, 120 gives
        /// Dpi96, 300 gives Dpi220, and anything from 330 up gives Dpi330.
        /// </summary>
        internal PicturesCompression GetPicturesCompression()
        {
            int pixelsPerInch = Value;

            // The lower bound of 0 keeps 0 and negative values out of Dpi72, so they fall through
            // to DocumentResolution at the end.
            if (pixelsPerInch > 0 && pixelsPerInch < 96)
                return PicturesCompression.Dpi72;

            if (pixelsPerInch >= 96 && pixelsPerInch < 150)
                return PicturesCompression.Dpi96;

            if (pixelsPerInch >= 150 && pixelsPerInch < 220)
                return PicturesCompression.Dpi150;

            if (pixelsPerInch >= 220 && pixelsPerInch < 330)
                return PicturesCompression.Dpi220;

            if (pixelsPerInch >= 330)
                return PicturesCompression.Dpi330;

            return PicturesCompression.DocumentResolution;
        }
    }
}
