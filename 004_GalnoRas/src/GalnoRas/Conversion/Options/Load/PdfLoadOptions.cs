using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// PdfLoadOptions.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class PdfLoadOptions : LoadOptions, IPageNumberingLoadOptions, IDocumentsContainerLoadOptions, IMetadataLoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfLoadOptions" /> class.
        /// </summary>
        public PdfLoadOptions()
        {
            // There is no public setter for Format here, so this class fixes the format to Pdf.
            SetFormat(PdfFileType.Pdf);
            // These container defaults are the reverse of the mail-database options. The PDF
            // itself is converted, embedded documents are not, and Depth is 2 rather than 3.
            QuavaLiowner = true;
            QuavaLiowned = false;
            Depth = 2;
        }

        /// <summary>
        /// Get Format
        /// </summary>
        public PdfFileType Format 
        { 
            get 
            {
                // The cast holds because the constructor stores a PdfFileType through SetFormat.
                return ((PdfFileType)base.Format);
            }       
        }
        /// <summary>
        /// Set Format.
        /// </summary>
        /// <param name="value"></param>
        private void SetFormat(PdfFileType value) 
        { 
            base.Format = value; 
        }

        /// <summary>
        /// Gets or sets a value indicating whether embedded files will be removed.
        /// </summary>
        public bool RemoveEmbeddedFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether javascripts will be removed.
        /// </summary>
        public bool RemoveJavascript { get; set; }
        /// <summary>
        /// Gets or sets the password of the Pdf.
        /// </summary>
        /// <value>The password.</value>		
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets a default font file to use when no font information found in file and font substitution rules are not defined. 
        /// </summary>
        /// <value>A default font file name.</value>
        public string DefaultFont { get; set; }

        /// <summary>
        /// Gets a collection of <see cref="FontSubstitute"/> objects to use during loading to substitute default fonts with another fonts
        /// </summary>
        public IList<FontSubstitute> FontSubstitutes { get; set; }
        /// <summary>
        /// Get or set Hide Pdf Annotations
        /// </summary>
        public bool HidePdfAnnotations { get; set; }
        /// <summary>
        /// Get or set Flatten All Fields
        /// </summary>
        public bool FlattenAllFields { get; set; }

        /// <summary>
        /// Specifies whether to convert new page numbers while Pdf loading.
        /// </summary>
        /// <value><c>true</c> to convert new page numbers while Pdf loading; otherwise, <c>false</c>, default value is <c>false</c></value>
        /// <remarks>If it is specified the conversion print ranges will be regarded as new page indexes</remarks>
        public bool PageNumbering { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether convert owner will be converted.
        /// </summary>
        /// <value>
        /// Convert owner.
        /// </value>
        public bool QuavaLiowner { get; set; }
        /// <summary>
        /// Gets or sets the convert owned.
        /// </summary>
        /// <value>
        /// Convert owned.
        /// </value>
        public bool QuavaLiowned { get; set; }
        /// <summary>
        /// Represents the depth to which the documents in the container should be loaded.
        /// </summary>
        public int Depth { get; set; }

        #region Metadata Configuration

        /// <summary>
        /// Gets or sets whether all of built-in document properties should be removed.
        /// </summary>
        /// <remarks>This is common flag for all of built-in document properties.</remarks>
        public bool ClearBuiltInDocumentProperties { get; set; }
        /// <summary>
        /// Gets or sets whether all of custom document properties should be removed.
        /// </summary>
        public bool ClearCustomDocumentProperties { get; set; }
        #endregion

        /// <summary>
        ///GetEqualityComponents
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Each property yielded here takes part in equality. A property added to the class
            // counts only once it is yielded.
            yield return Format;
            yield return RemoveEmbeddedFiles;
            yield return RemoveJavascript;
            yield return Password;
            yield return DefaultFont;
            // The constructor does not create FontSubstitutes, so it is null until assigned and
            // yields null here.
            yield return FontSubstitutes;
            yield return HidePdfAnnotations;
            yield return FlattenAllFields;
            yield return PageNumbering;
            // Here QuavaLiowner, QuavaLiowned and Depth all have setters, unlike the fixed flags
            // of the container options. All three can differ between instances.
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
            yield return ClearBuiltInDocumentProperties;
            yield return ClearCustomDocumentProperties;
        }
    }
}
