/*
 * Reports the page count of an Aspose.Diagram diagram on top of the format and size kept by
 * DocumentInfo.
 */
using System.Runtime.InteropServices;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents general information about a diagram document.
    /// </summary>
    [ComVisible(false)]
    public class DiagramDocumentInfo : DocumentInfo
    {
        #region Internal Constructors

        internal DiagramDocumentInfo(Aspose.Diagram.Diagram diagram, FileType fileType, long fileSize)
            : base(fileType, fileSize)
        {
            // This replaces the base default of 1 with the diagram's own count.
            PagesCount = diagram.Pages.Count;
        }
        #endregion
    }
}
