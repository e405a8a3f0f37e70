/*
 * Barcode search options for Words documents. Every constructor sets DocumentPageNumber to 1 after
 * the base constructor runs, so the page number starts at 1 whatever the base set.
 */
using System;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class WordsSearchBarcodeOptions : SearchBarcodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSearchBarcodeOptions"/> class.
        /// </summary>
        public WordsSearchBarcodeOptions()
        {
            DocumentPageNumber = 1;
        }

        public WordsSearchBarcodeOptions(BarcodeType encodeType) : base(encodeType)
        {
            DocumentPageNumber = 1;
        }

        public WordsSearchBarcodeOptions(BarcodeType encodeType, String text) : base(encodeType, text)
        {
            DocumentPageNumber = 1;
        }
    }
}
