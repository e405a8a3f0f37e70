using DOC = DraneZo.Document;

using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a TEX document.
    /// </summary>
    [ComVisible(false)]
    public class TexDocumentInfo : DocumentInfo
    {
        internal TexDocumentInfo(DOC document, FileType ft, long size)
            : base(ft, size)
        {
            // For TeX files, the page count comes from the document as loaded through DraneZo.
            PagesCount = document.Pages.Count;
        }
    }
}
