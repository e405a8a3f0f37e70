using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the PDF annotation package.
    /// </summary>
    [ComVisible(false)]
    public class PdfAnnotation : CustomPackage
    {
        /// <summary>
        /// Gets the text stored in annotation.
        /// </summary>
        public string Text => GetValue("AnnotationText").ToClass<string>();

        /// <summary>
        /// Text and Name use separate keys, so each setter replaces only its own value.
        /// </summary>
        internal void SetText(string value)
        {
            SetValue("AnnotationText", value);
        }

        /// <summary>
        /// Gets the annotation name.
        /// </summary>
        public string Name => GetValue("AnnotationName").ToClass<string>();

        internal void SetName(string value)
        {
            SetValue("AnnotationName", value);
        }

        /// <summary>
        /// Gets the annotation page index.
        /// </summary>
        public int PageNumber => GetValue("AnnotationPageNumber").ToStruct<int>(0);

        /// <summary>
        /// Uses the key the PageNumber getter reads. Reading it before this is called yields 0.
        /// </summary>
        internal void SetPageNumber(int value)
        {
            SetValue("AnnotationPageNumber", value);
        }
    }
}
