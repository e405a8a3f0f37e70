/*
 * Barcode signing options for image documents that add page selection through a single page
 * number, a PagesSetup and a sign-all flag. Both constructors call Initialize, so page 1, a new
 * PagesSetup and sign-all off are the defaults. GetPageNumbers passes these three values with the
 * page count to PageNumberResolver.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class ImagesBarcodeSignOptions : BarcodeSignOptions
    {
        private int documentPageNumber;
        private PagesSetup pageSetup;
        private bool signAllPages;

        public ImagesBarcodeSignOptions()
        {
            Initialize();
        }

        public ImagesBarcodeSignOptions(string text) : base(text)
        {
            Initialize();
        }

        public override int DocumentPageNumber
        {
            get { return documentPageNumber; }
            set { documentPageNumber = value; }
        }

        public PagesSetup PagesSetup
        {
            get { return pageSetup; }
            set { pageSetup = value; }
        }

        public bool SignAllPages
        {
            get { return signAllPages; }
            set { signAllPages = value; }
        }

        private void Initialize()
        {
            DocumentPageNumber = 1;
            PagesSetup = new PagesSetup();
            SignAllPages = false;
        }

        /// <summary>
        /// The precedence among the flag, PagesSetup and the page number is decided by
        /// ResolvePages, not here.
        /// </summary>
        internal override List<int> GetPageNumbers(int count)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, count);
        }
    }
}
