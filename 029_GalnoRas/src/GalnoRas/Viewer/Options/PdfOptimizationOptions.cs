/*
 * Holds settings for optimizing a PDF: public auto-properties for flags such as annotation,
 * form-field and unused-object removal, plus four removal flags that are reachable only through
 * internal Get/Set method pairs. The constructor sets MaxResolution to 300 and image quality to
 * 100, and every other flag starts false.
 */
namespace GalnoRas.Viewer.Options
{
    public class PdfOptimizationOptions
    {
        private int _imageQuality;
        private bool _removeEmbeddedThumbnails;
        private bool _removeMetadata;
        private bool _removeBookmarks;
        private bool _removeHyperlinks;

        public PdfOptimizationOptions()
        {
            this.MaxResolution = 300;
            // Writes the backing field directly, so the ImageQuality setter's range check is not
            // run; 100 is inside that range anyway.
            this._imageQuality = 100;
        }

        public bool Lineriaze { get; set; }

        public bool RemoveAnnotations { get; set; }

        public bool RemoveFormFields { get; set; }

        public bool ConvertToGrayScale { get; set; }

        public bool SubsetFonts { get; set; }

        public bool CompressImages { get; set; }
        public int ImageQuality
        {
            get
            {
                return this._imageQuality;
            }
            set
            {
                // Out-of-range values do not throw but reset quality to 100: setting 0 or 150 both
                // give 100, while 75 is kept as is.
                if ((value < 1) || (value > 100))
                {
                    this._imageQuality = 100;
                }
                else
                {
                    this._imageQuality = value;
                }
            }
        }

        public bool ResizeImages { get; set; }

        public int MaxResolution { get; set; }

        public bool OptimizeSpreadsheets { get; set; }

        /// <summary>
        /// These four removal flags have no public property, so only code in the same assembly can
        /// read or set them, and each defaults to false.
        /// </summary>
        internal bool GetRemoveEmbeddedThumbnails()
        {
            return this._removeEmbeddedThumbnails;
        }

        internal void SetRemoveEmbeddedThumbnails(bool value)
        {
            this._removeEmbeddedThumbnails = value;
        }

        internal bool GetRemoveMetadata()
        {
            return this._removeMetadata;
        }

        internal void SetRemoveMetadata(bool value)
        {
            this._removeMetadata = value;
        }

        internal bool GetRemoveBookmarks()
        {
            return this._removeBookmarks;
        }

        internal void SetRemoveBookmarks(bool value)
        {
            this._removeBookmarks = value;
        }

        internal bool GetRemoveHyperlinks()
        {
            return this._removeHyperlinks;
        }

        internal void SetRemoveHyperlinks(bool value)
        {
            this._removeHyperlinks = value;
        }

        public bool RemoveUnusedObjects { get; set; }

        public bool RemoveUnusedStreams { get; set; }
    }
}
