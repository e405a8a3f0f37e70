/*
 * Builds a flat list of folder path and message count pairs for an OLM storage by walking each
 * folder tree depth-first. Every folder that has a name is added to one shared list, with its path
 * made from its ancestors' names joined by slashes.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using Aspose.Email.Storage.Olm;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents document information object for olm documents.
    /// </summary>
    public class OlmDocumentInfo : DocumentInfo
    {
        internal OlmDocumentInfo(OlmStorage olmStorage, long size) : base(EmailFileType.Olm, size)
        {
            var topLevelFolderInfos = new List<OlmFolderInfo>();
            var olmFolders = olmStorage.GetFolders();
            
            foreach (var olmFolder in olmFolders)
            {
                // Each top-level folder starts from an empty prefix, so a folder named "Inbox" is
                // recorded as "/Inbox".
                var path = string.Empty;
                GetFoldersInfoRecursively(olmFolder, path, topLevelFolderInfos);
            }
            
            this.Folders = topLevelFolderInfos;
        }

        /// <summary>
        /// Gets the list of outlook folders and the item counts.
        /// </summary>
        public IList<OlmFolderInfo> Folders { get; }

        private static void GetFoldersInfoRecursively(OlmFolder olmFolder, string path, ICollection<OlmFolderInfo> topLevelFolderInfos)
        {
            string fullPath;
            
            // A folder with a null or empty name is not added to the list, and its subfolders get
            // paths under "/ROOT" instead, so a child "Sent" becomes "/ROOT/Sent".
            if (!string.IsNullOrEmpty(olmFolder.Name))
            {
                var name = olmFolder.Name;
                fullPath = path + "/" + name;
                topLevelFolderInfos.Add(new OlmFolderInfo(fullPath, olmFolder.MessageCount));
            }
            else
            {
                fullPath = "/ROOT";
            }

            if (!CollectionHelpers.HasItems(olmFolder.SubFolders))
            {
                return;
            }
            
            foreach (var subFolder in olmFolder.SubFolders)
            {
                // Each subfolder gets this folder's full path, so "Work" under "Inbox" becomes
                // "/Inbox/Work".
                GetFoldersInfoRecursively(subFolder, fullPath, topLevelFolderInfos);
            }
        }
    }
}
