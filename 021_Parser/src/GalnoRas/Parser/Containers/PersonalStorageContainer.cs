using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents an Outlook storage container that provides access to messages.
    /// </summary>
    public sealed class PersonalStorageContainer : Container
    {
        #region Fields

        private PersonalStorage storage;

        #endregion

        #region Properties

        /// <summary>
        /// Gets an Aspose.Email personal storage.
        /// </summary>
        /// <returns>
        /// Returns an Aspose.Email personal storage.
        /// </returns>
        internal PersonalStorage GetStorage()
        {
            return this.storage;
        }

        /// <summary>
        /// Sets an Aspose.Email personal storage, disposing the previous one.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetStorage(PersonalStorage value)
        {
            // The old storage is disposed before it is replaced, so this container owns each
            // storage it is given; passing null just releases it.
            if (this.storage != null)
            {
                this.storage.Dispose();
            }

            this.storage = value;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the storage before the base class releases the container stream it was read
            // from.
            SetStorage(null);

            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens a specified entity as a stream.
        /// </summary>
        /// <param name="entity">The instance of the entity.</param>
        /// <returns>
        /// Returns the opened stream.
        /// </returns>
        protected override Stream OpenStream(Entity entity)
        {
            // Load makes sure the storage exists, because entities may be opened before they are
            // listed.
            Load();

            MemoryStream stream = new MemoryStream();
            MapiMessage message = GetStorage().ExtractMessage(entity.Name);
            if (message == null)
            {
                // A message id that is not found gives a null stream, not an exception, so callers
                // must check for null.
                return null;
            }

            message.Save(stream);
            message.Dispose();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Loads all entities from a specified Outlook storage.
        /// </summary>
        /// <returns>
        /// Returns a list of all found entities.
        /// </returns>
        protected override IList<Entity> LoadEntities()
        {
            // Each load reads the whole storage from the container stream again and disposes the
            // storage read before.
            SetStorage(PersonalStorage.FromStream(ContainerStream));
            return EnumerateContainer(GetStorage().RootFolder, ContainerPath.Root);
        }

        /// <summary>
        /// Gets the size of the Outlook message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>
        /// Returns the size of the Outlook message.
        /// </returns>
        private static long GetSize(MessageInfo message)
        {
            MapiProperty property = message.Properties[MapiPropertyTag.PR_MESSAGE_SIZE];
            // A message without a size property reports zero.
            return property != null ? property.GetLong() : 0;
        }

        /// <summary>
        /// Gets the last modification time of the Outlook message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>
        /// Returns the last modification time of the Outlook message.
        /// </returns>
        private static DateTime? GetLastModificationTime(MessageInfo message)
        {
            MapiProperty property = message.Properties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME];
            if (property != null)
            {
                // The time is only used when the property holds a system time; any other type
                // gives null.
                if (property.DataType == (int)MapiPropertyType.PT_SYSTIME)
                {
                    return property.GetDateTime().ToUniversalTime();
                }
            }

            return null;
        }

        /// <summary>
        /// Enumerates all Outlook messages and folders of the specified folder and returns the collection of entities.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="path">The entities path.</param>
        /// <returns>
        /// Returns a list of entities.
        /// </returns>
        private IList<Entity> EnumerateContainer(FolderInfo folder, ContainerPath path)
        {
            List<Entity> list = new List<Entity>();

            foreach (MessageInfo message in folder.EnumerateMessages())
            {
                KeyValuePair<string, string>[] attributes = new[]
                {
                    new KeyValuePair<string, string>(AttributeKey.Sender, message.SenderRepresentativeName),
                    new KeyValuePair<string, string>(AttributeKey.Recipient, message.DisplayTo),
                    new KeyValuePair<string, string>(AttributeKey.Subject, message.Subject)
                };

                // The entry id string is the entity name, because OpenStream finds the message by
                // it later.
                Entity item = new Entity(this, message.EntryIdString, path, Entity.EmailMediaType, GetLastModificationTime(message), GetSize(message), attributes);
                list.Add(item);
            }

            foreach (FolderInfo item in folder.EnumerateFolders())
            {
                // Subfolders are walked depth-first, each under a path named after its display
                // name.
                list.AddRange(EnumerateContainer(item, path.CreateDirectory(item.DisplayName)));
            }

            return list;
        }

        #endregion
    }
}
