using DraneZo;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents PCL document info.
    /// </summary>
    public class PclDocumentInfo : DocumentInfo
    {
        internal PclDocumentInfo(Document pclDocument, FileType fileType, long size) : base(fileType, size)
        {
            // PagesCount is inherited from DocumentInfo and taken from the page count of the
            // DraneZo Document.
            this.PagesCount = pclDocument.Pages.Count;
        }

    }
}
