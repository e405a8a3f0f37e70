/*
 * QR-code search options for Words documents. Each constructor sets DocumentPageNumber to 1 after
 * the base constructor, so that value wins over anything the base set.
 */
using System;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    public class WordsSearchQRCodeOptions : SearchQRCodeOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordsSearchQRCodeOptions"/> class.
        /// </summary>
        public WordsSearchQRCodeOptions()
        {
            DocumentPageNumber = 1;
        }

        public WordsSearchQRCodeOptions(QRCodeType encodeType) : base(encodeType)
        {
            DocumentPageNumber = 1;
        }

        public WordsSearchQRCodeOptions(QRCodeType encodeType, String text) : base(encodeType, text)
        {
            DocumentPageNumber = 1;
        }
    }
}
