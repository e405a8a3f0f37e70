using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents barcode signature options.
    /// </summary>
    [ComVisible(false)]
    public class BarcodeSearchOptions : SearchOptions
    {
        private Domain.BarcodeType encodeType;
        private string text;
        private Domain.TextMatchType matchType;
        private bool returnContent;
        private Domain.FileType returnContentType;

        /// <summary>
        /// Defaults are the first page, empty text, exact matching, no encode type and no returned
        /// content. Leaving EncodeType null widens recognition to every known barcode type.
        /// </summary>
        public BarcodeSearchOptions() : base(SignatureType.Barcode)
        {
            PageNumber = 1;
            Text = string.Empty;
            EncodeType = null;
            MatchType = TextMatchType.Exact;
            ReturnContent = false;
            ReturnContentType = null;
        }

        public BarcodeSearchOptions(BarcodeType encodeType) : this()
        {
            EncodeType = encodeType;
        }

        public BarcodeSearchOptions(BarcodeType encodeType, string text) : this()
        {
            EncodeType = encodeType;
            Text = text;
        }

        public BarcodeType EncodeType
        {
            get { return this.encodeType; }
            set { this.encodeType = value; }
        }

        public string Text
        {
            get {
                return this.text;
            }
            set {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets or sets text math type.
        /// </summary>
        /// <value>Text match type.</value>
        public TextMatchType MatchType
        {
            get { return this.matchType; }
            set { this.matchType = value; }
        }

        /// <summary>
        /// Indicates that search result must return barcode contents as <seealso cref="T:System.Byte"/> or <seealso cref="P:System.String"/> array
        /// </summary>
        public bool ReturnContent
        {
            get { return this.returnContent; }
            set { this.returnContent = value; }
        }

        /// <summary>
        /// Format of content data that may be required as result of search
        /// Onlyr <seealso cref="T:GalnoRas.Signature.Domain.FileType"/> and <seealso cref="T:GalnoRas.Signature.Domain.ImageSaveFileFormat"/> content types atr supported
        /// </summary>
        public FileType ReturnContentType
        {
            get { return this.returnContentType; }
            set { this.returnContentType = value; }
        }

        /// <summary>
        /// Page numbers are passed as the GetPageNumbers method group, so they are read when the
        /// search runs, not when the parameters are built. Encryption is always null for barcode
        /// searches.
        /// </summary>
        internal SignatureSearchParameters BuildRecognitionOptions()
        {
            var settings=new SignatureSearchParameters();
            settings.SetSignatureType(SignatureType.Barcode);
            settings.SetSearchText(this.Text);
            settings.SetDecodeTypes(this.GetDecodeTypes());
            settings.SetTextMatchType(this.MatchType);
            settings.SetSearchOptions(this);
            settings.SetLoader(new SearchContext2(this.GetPageNumbers));
            settings.SetEncryption(null);
            return settings;
        }

        /// <summary>Converts barcode encode type to one applicable for GalnoRas.Signature processing</summary>
        /// <returns>Aspose.BarCode types for processing</returns>
        internal Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] GetDecodeTypes()
        {
            Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] arrayOfAsposeTypes;
            // Both checks are needed. A type whose decode type is null falls back to all types
            // instead of producing an array that holds a null.
            if (this.EncodeType != null && this.EncodeType.GetDecodeType() != null)
            {
                arrayOfAsposeTypes = new Aspose.BarCode.BarCodeRecognition.BaseDecodeType[] { this.EncodeType.GetDecodeType() };
            }
            else
            {
                // A new array is built on each call, so callers can change the result without
                // affecting later searches.
                arrayOfAsposeTypes = BarcodeTypes.GetDecodeTypes().ToArray();
            }
            return arrayOfAsposeTypes;
        }
    }
}
