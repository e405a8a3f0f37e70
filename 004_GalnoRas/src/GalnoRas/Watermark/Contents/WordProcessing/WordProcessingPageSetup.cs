using ZenbeMex;


namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Wraps the page setup of one section; every read and write goes straight to the native
    /// ZenbeMex PageSetup, so changes land in the document. Measures are in points.
    /// </summary>
    public class WordProcessingPageSetup
    {
        private readonly PageSetup pageSetup;

        internal WordProcessingPageSetup(PageSetup pageSetup)
        {
            this.pageSetup = pageSetup;
        }

        public double Width
        {
            get { return this.pageSetup.PageWidth; }
        }

        public double Height
        {
            get { return this.pageSetup.PageHeight; }
        }

        public double LeftMargin
        {
            get { return this.pageSetup.LeftMargin; }
        }


        public double TopMargin
        {
            get { return this.pageSetup.TopMargin; }
        }


        public double RightMargin
        {
            get { return this.pageSetup.RightMargin; }
        }


        public double BottomMargin
        {
            get { return this.pageSetup.BottomMargin; }
        }


        /// <summary>
        /// The setters here and below change the section's header/footer layout in the document
        /// itself, not a copy.
        /// </summary>
        public bool DifferentFirstPageHeaderFooter
        {
            get { return this.pageSetup.DifferentFirstPageHeaderFooter; }

            set { this.pageSetup.DifferentFirstPageHeaderFooter = value; }
        }


        public bool OddAndEvenPagesHeaderFooter
        {
            get { return this.pageSetup.OddAndEvenPagesHeaderFooter; }

            set { this.pageSetup.OddAndEvenPagesHeaderFooter = value; }
        }
    }
}
