namespace GalnoRas.Conversion.Contracts
{
    using System;
    using System.Collections.Generic;
#if NETFRAMEWORK
    using System.Runtime.InteropServices;
#endif

    using Aspose.Email.Storage.Pst;

    using GalnoRas.Conversion.FileTypes;
    using System.Linq;
    using Aspose.Email.Mapi;

    /// <summary>
    /// The PersonalStorage document information.
    /// </summary>
#if NETFRAMEWORK
    [ComVisible(false)]
#endif
    public class PersonalStorageDocumentInfo : DocumentInfo
    {
        private readonly bool isPasswordProtected;
        
        private readonly string rootFolderName;

        private readonly int contentCount;

        private readonly IList<PersonalStorageFolderInfo> folders;

        internal PersonalStorageDocumentInfo(PersonalStorage personalStorage, FileType fileType, long size) : base(fileType, size)
        {
            this.rootFolderName = personalStorage.RootFolder.DisplayName;
            this.isPasswordProtected = personalStorage.Store.IsPasswordProtected;
            this.contentCount = personalStorage.RootFolder.ContentCount;
            var subfolders = new List<PersonalStorageFolderInfo>();
            AddFolders(personalStorage.RootFolder, null, subfolders);
            this.folders = subfolders;
        }

        /// <summary>
        /// Gets a flag indicated whether the storage is password-protected or not.
        /// </summary>
        public bool IsPasswordProtected => this.isPasswordProtected;

        /// <summary>
        /// Gets the name of the root folder.
        /// </summary>
        public string RootFolderName => this.rootFolderName;

        /// <summary>
        /// Gets the number of items in the root folder.
        /// </summary>
        public int ContentCount => this.contentCount;

        /// <summary>
        /// Gets the list of folders.
        /// </summary>
        public IList<PersonalStorageFolderInfo> Folders => this.folders;

        private static void AddFolders(FolderInfo folder, PersonalStorageFolderInfo parentFolder, ICollection<PersonalStorageFolderInfo> subfolders)
        {
            PersonalStorageFolderInfo current;

            if (parentFolder == null)
            {
                current = new PersonalStorageFolderInfo(folder.DisplayName ?? "ROOT", new List<PersonalStorageItemInfo>());
                subfolders.Add(current);
            }
            else
            {
                var items = folder.EnumerateMapiMessages().Select(ToPersonalStorageItemInfo).ToList();
                var info = new PersonalStorageFolderInfo(folder.DisplayName ?? "Folder", items);
                parentFolder.AddSubFolder(info);
                current = info;
            }
            if (!folder.HasSubFolders)
            {
                return;
            }

            foreach (var folderInfo in folder.GetSubFolders())
            {
                AddFolders(folderInfo, current, subfolders);
            }
        }

        private static PersonalStorageItemInfo ToPersonalStorageItemInfo(MapiMessage message)
        {
            var memoryConsumtionProperty = message.Properties[KnownPropertyList.MessageSize];
            long memoryConsumtion = 0;
            if (memoryConsumtionProperty != null)
            {
                memoryConsumtion = memoryConsumtionProperty.GetLong();
            }
            var conversationTopicProperty = message.Properties[KnownPropertyList.ConversationTopic];
            string conversationTopic = string.Empty;
            if (conversationTopicProperty != null)
            {
                conversationTopic = conversationTopicProperty.GetString();
            }
            var creationTimeProperty = message.Properties[KnownPropertyList.CreationTime];
            DateTime? creationTime = null;
            if (creationTimeProperty != null)
            {
                creationTime = creationTimeProperty.GetDateTime();
            }
            var toRecipientNames = string.Join(";", message.Recipients.Where(x => x.RecipientType == MapiRecipientType.MAPI_TO).Select(x => x.DisplayName).ToArray());
            var ccRecipientNames = string.Join(";", message.Recipients.Where(x => x.RecipientType == MapiRecipientType.MAPI_CC).Select(x => x.DisplayName).ToArray());
            var bccRecipientNames = string.Join(";", message.Recipients.Where(x => x.RecipientType == MapiRecipientType.MAPI_BCC).Select(x => x.DisplayName).ToArray());

            return new PersonalStorageItemInfo(conversationTopic, message.SenderEmailAddress, toRecipientNames, ccRecipientNames, bccRecipientNames, message.Subject, creationTime, memoryConsumtion, message.Attachments.Count);
        }
    }
}
