using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents a ZIP container that provides access to files in a ZIP archive.
    /// </summary>
    public sealed class ZipContainer : Container
    {
        #region Fields

        private readonly string password;
        private ZipReader archive;
        private readonly LoadOptions loadOptions;
        private readonly Dictionary<string, ArchiveEntry> entitiesMap;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ZipContainer" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="loadOptions">The load options.</param>
        public ZipContainer(Stream stream, LoadOptions loadOptions) : base(stream)
        {
            this.entitiesMap = new Dictionary<string, ArchiveEntry>();
            // With no load options the archive password is an empty string, not null.
            this.password = loadOptions == null ? String.Empty : loadOptions.Password;
            this.loadOptions = loadOptions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a ZIP archive.
        /// </summary>
        /// <returns>
        /// Returns a ZIP archive.
        /// </returns>
        private ZipReader GetArchive()
        {
            return this.archive;
        }

        /// <summary>
        /// Sets a ZIP archive.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetArchive(ZipReader value)
        {
            if (this.archive != null)
            {
                this.archive.Dispose();
            }
            
            this.archive = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets an entity with a specified name within this container.
        /// </summary>
        /// <param name="name">The case-sensitive entity name or the entity path.</param>
        /// <returns>
        /// Returns an entity with a specified path within this container.
        /// </returns>
        public Entity GetEntity(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            // Entity paths use backslashes, so forward slashes are swapped before the exact,
            // case-sensitive match.
            string path = name.Replace('/', '\\');
            // Reading Entities may load the archive, and the search is linear in the entry count.
            foreach (Entity item in this.Entities)
            {
                if (item.ToString() == path)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.archive != null)
            {
                this.archive.Dispose();
                this.archive = null;
            }
            
            // Clears the entry map so opening an entity afterwards fails the map lookup.
            this.entitiesMap.Clear();

            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads all entities from a specified ZIP archive.
        /// </summary>
        /// <returns>
        /// Returns a list of all found entities.
        /// </returns>
        protected override IList<Entity> LoadEntities()
        {
            List<Entity> entities = new List<Entity>();
            Dictionary<string, ContainerPath> folders = new Dictionary<string, ContainerPath>();

            // Opening the archive disposes any reader from an earlier load.
            SetArchive(ZipReader.Open(ContainerStream));
            this.GetArchive().SetPassword(this.password);

            foreach (ArchiveEntry node in this.GetArchive().GetEntries())
            {
                // Directory entries make no entities; folders appear only in file paths.
                if (!node.IsDirectory())
                {
                    ContainerPath containerRoot = ContainerPath.Root;

                    // For a root-level entry this is an empty string, which splits into no parts
                    // and keeps the root path.
                    string relativeFolder = Path.GetDirectoryName(node.GetFullName());
                    string fileName = Path.GetFileName(node.GetFullName());

                    // The folders dictionary holds one path object per folder string, so files in
                    // the same folder share one parent.
                    if (!folders.ContainsKey(relativeFolder))
                    {
                        foreach (string p in relativeFolder.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            ContainerPath tmp = containerRoot.CreateDirectory(p);
                            if (!folders.ContainsKey(tmp.ToString()))
                            {
                                folders[tmp.ToString()] = tmp;
                            }

                            containerRoot = folders[tmp.ToString()];
                        }
                    }
                    else
                    {
                        containerRoot = folders[relativeFolder];
                    }

                    // A minimum DateTime means the entry has no time, so it is reported as null.
                    Entity entity = new Entity(this, fileName, containerRoot, null, node.GetLastModifiedTime() == DateTime.MinValue ? (DateTime?)null : node.GetLastModifiedTime(),
                        node.GetUncompressedSize(), new[] { new KeyValuePair<string, string>(AttributeKey.CompressionMethod, node.GetCompressionMethod().ToString("G", CultureInfo.CurrentCulture)) });
                    
                    // The map key must equal entity.ToString(), because OpenStream and Read look
                    // entries up by that string.
                    this.entitiesMap[entity.ToString()] = node;
                    entities.Add(entity);
                }
            }

            return entities;
        }

        /// <summary>
        /// Opens a specified entity as a stream.
        /// </summary>
        /// <param name="entity">The instance of the entity.</param>
        /// <returns>
        /// Returns the opened stream.
        /// </returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        protected override Stream OpenStream(Entity entity)
        {
            Load();

            string path = entity.ToString();
            // An entity not made by this container's last load is rejected here.
            if (!this.entitiesMap.ContainsKey(path))
            {
                throw new InvalidOperationException();
            }

            return this.Read(path);
        }

        /// <summary>
        /// Reads an archive entry into a memory stream, requesting a password if needed.
        /// </summary>
        /// <param name="path">The path.</param>
        private Stream Read(string path)
        {
            PasswordRequest request;

            MemoryStream memory = new MemoryStream();
            try
            {
                this.entitiesMap[path].Open(memory);
            }
            catch (ZipPasswordException)
            {
                // A password is only asked for when the caller gave no password and a provider is
                // set; a given password that fails throws at once.
                if ((this.loadOptions != null) && (this.loadOptions.Password == null) && (this.loadOptions.PasswordProvider != null))
                {
                    request = new PasswordRequest();
                    this.loadOptions.PasswordProvider.OnPasswordRequest(this, request);

                    if (!request.Cancel)
                    {
                        if (request.Password != null)
                        {
                            this.GetArchive().SetPassword(request.Password);
                            // Retries with the new password; a wrong password asks the provider
                            // again, and this repeats until it cancels or returns null.
                            return this.Read(path);
                        }
                    }
                }

                throw new InvalidPasswordException(PasswordProtected);
            }

            // Rewound so the reader starts at the first byte of the entry.
            memory.Position = 0;
            return memory;
        }

        #endregion
    }
}
