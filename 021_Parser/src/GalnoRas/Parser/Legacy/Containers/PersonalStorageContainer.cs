/*
 * Exposes the messages of a PST mailbox as container entities. LoadEntities opens the storage from
 * the container stream and walks its folder tree into one flat list. Each entity's name is the
 * message entry ID, and its path mirrors the folder display names. OpenStream later uses that
 * entry ID to extract the message and write it into a new memory stream. The opened storage is
 * kept between these calls and is released on Dispose or when a new one replaces it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// This class allows to enumerate email messages from PST storage.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PersonalStorageContainer : Container
    {
        private PersonalStorage storage;
        
        internal PersonalStorage InternalStorage
        {
            get { return this.storage; }
        }
        
        /// <summary>
        /// Disposes any storage already held before storing the new value, so a reload or a null
        /// from Dispose does not leave the old storage open.
        /// </summary>
        internal void SetInternalStorage(PersonalStorage value)
        {
            if (this.storage != null)
                this.storage.Dispose();
            this.storage = value;
        }
        
        protected override void Dispose(bool disposing)
        {
            this.SetInternalStorage(null);
            base.Dispose(disposing);
        }
        
        protected override Stream OpenStream(Entity entity)
        {
            // The extraction needs the storage opened in LoadEntities, so Load runs first;
            // entity.Name carries the entry ID string set in CreateEntities.
            this.Load();
            MemoryStream stream = new MemoryStream();
            MapiMessage message = this.InternalStorage.ExtractMessage(entity.Name);
            if (message == null)
                return null;
            message.Save(stream);
            message.Dispose();
            // Rewound after saving so the caller reads the message from its first byte.
            stream.Position = 0;
            this.GetStreams().TrackInUseResource(StreamSet.ResourceTypes.Memory, 1);
            StreamSet.TrackStream(stream);
            return stream;
        }
        
        protected override IList<Entity> LoadEntities()
        {
            this.SetInternalStorage(PersonalStorage.FromStream(this.ContainerStream));
            return this.CreateEntities(this.InternalStorage.RootFolder, ContainerPath.Root);
        }
        
        /// <summary>
        /// The size comes from the message's size property; a message without that property reports
        /// 0.
        /// </summary>
        private static long GetSize(MessageInfo messageInfo)
        {
            MapiProperty property = messageInfo.Properties[MapiPropertyTag.PR_MESSAGE_SIZE];
            if (property != null)
                return property.GetLong();
            return 0;
        }
        
        /// <summary>
        /// A UTC time is returned only when the property exists and is typed as a system time; a
        /// missing property or any other type yields null.
        /// </summary>
        private static DateTime? GetLastModificationTime(MessageInfo messageInfo)
        {
            MapiProperty property = messageInfo.Properties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME];

            if (property != null && property.DataType == (int)MapiPropertyType.PT_SYSTIME)
                return property.GetDateTime().ToUniversalTime();

            return null;
        }
        
        /// <summary>
        /// Recurses depth first: a folder's own messages are added before those of its subfolders,
        /// and each subfolder extends the path with its display name, so equal display names under
        /// one parent give equal paths.
        /// </summary>
        private IList<Entity> CreateEntities(FolderInfo directory, ContainerPath path)
        {
            List<Entity> entities = new List<Entity>();
            foreach (MessageInfo message in directory.EnumerateMessages())
            {
                KeyValuePair<string, string>[] headers = new[]
                                                         {
                                                             new KeyValuePair<string, string>("From", message.SenderRepresentativeName),
                                                             new KeyValuePair<string, string>("To", message.DisplayTo),
                                                             new KeyValuePair<string, string>("Subject", message.Subject)
                                                         };

                Entity entity = new Entity(this, message.EntryIdString, path, EntityExtensions.Message,
                    GetLastModificationTime(message), GetSize(message), headers);
                entities.Add(entity);
            }

            foreach (FolderInfo childDirectory in directory.EnumerateFolders())
                entities.AddRange(this.CreateEntities(childDirectory, path.CreateDirectory(childDirectory.DisplayName)));
            return entities;
        }
    }
}
