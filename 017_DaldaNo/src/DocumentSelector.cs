namespace DaldaNo
{
    /// <summary>
    /// Opens the document selector: the user picks a case, then a document of that case.
    /// </summary>
    public class DocumentSelector
    {
        /// <summary>
        /// Shows the document folder tree of the case beside its document list.
        /// </summary>
        public static bool UseDocFolders = false;

        /// <summary>
        /// The name of the folder tree's root node.
        /// </summary>
        public static string DocFolderDefaultRootName = string.Empty;

        /// <summary>
        /// Shows the selector as a dialog listing documents of the given type; returns the document
        /// double-clicked, or null when the dialog is closed without a choice.
        /// </summary>
        public static DSDocumentListItem SelectDocument(DSDocumentListItem.ListDocumentType nListDocumentType)
        {
            var oWin = new DocumentSelectorWindow();
            oWin.DoListDocumentType = nListDocumentType;
            if (oWin.ShowDialog() == true)
                return oWin.SelectedDocument;
            return null;
        }
    }
}
