using DOC = DraneZo.Document;

using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains information about a PostScript document.
    /// </summary>
    [ComVisible(false)]
    public class PsDocumentInfo : DocumentInfo
    {
        internal PsDocumentInfo(DOC document, FileType ft, long size)
            : base(ft, size)
        {
            // The page count comes from the document as loaded through DraneZo.
            PagesCount = document.Pages.Count;
        }
    }
}
