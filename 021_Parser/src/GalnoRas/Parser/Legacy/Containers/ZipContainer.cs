/*
 * Exposes the files inside a ZIP archive, read from the container stream, as entities.
 * LoadEntities reads the archive, turns each file entry's directory into a chain of ContainerPath
 * objects, and records the entry in nameMap under the entity's string form. OpenStream finds the
 * entry by that same key and extracts it into a memory stream. When extraction fails, it can ask
 * the PasswordProvider from the load options for a password. The archive stays open between
 * loading and opening streams and is released on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// This class allows to enumerate entities from the ZIP archive.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ZipContainer : Container
    {
        private readonly LoadOptions loadOptions;
        /// <summary>
        /// Starts as the load options' password, or as empty when there are no options;
        /// UncompressStream can replace it once with a password from the provider.
        /// </summary>
        private string password;
        /// <summary>
        /// Keyed by Entity.ToString() of each loaded file entry; OpenStream looks entries up by the
        /// same string.
        /// </summary>
        private readonly Dictionary<string, ZipEntry> nameMap;
        private ZipFile zipFile;

        /// <summary>
        /// Creates new instance of the ZIP container.
        /// </summary>
        /// <param name="stream">Stream with ZIP archive.</param>
        /// <param name="loadOptions">Initial loading options.</param>
        public ZipContainer(Stream stream, LoadOptions loadOptions)
            : base(stream)
        {
            this.nameMap = new Dictionary<string, ZipEntry>();
            this.password = loadOptions == null ? string.Empty : loadOptions.Password;
            this.loadOptions = loadOptions;
        }

        private ZipFile ZipFile
        {
            get { return this.zipFile; }
        }

        private void SetZipFile(ZipFile value)
        {
            if (this.zipFile != null)
                this.zipFile.Dispose();
            this.zipFile = value;
        }
        
        /// <summary>
        /// Returns entity by its full name.
        /// </summary>
        /// <param name="name">Entity full name.</param>
        /// <returns>Entity with specified name or null otherwise.</returns>
        public Entity GetEntity(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            // patch request to make it similar to internal notation
            string patchedName = name.Replace('/', '\\');
            // This is a linear scan. After forward slashes become backslashes, the name must equal
            // the entity's full string form exactly, case included, and the first match wins.
            foreach (Entity entity in this.Entities)
            {
                if (entity.ToString() == patchedName)
                    return entity;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
           if (this.zipFile != null)
           {
               this.zipFile.Dispose();
               this.zipFile = null;
           }
           this.nameMap.Clear();
           base.Dispose(disposing);
        }
        
        /// <summary>
        /// Parses ZIP archive and loads information about entities in a collection.
        /// </summary>
        /// <returns>Collection of <b>Entity</b></returns>
        protected override IList<Entity> LoadEntities()
        {
            List<Entity> entities = new List<Entity>();
            // create routing cache
            Dictionary<string, ContainerPath> paths = new Dictionary<string, ContainerPath>();
            
            // SetZipFile disposes any earlier archive, and the stored password is set on the new
            // one before any entry is extracted.
            this.SetZipFile(ZipFile.Read(this.ContainerStream));
            this.ZipFile.Password = this.password;
            foreach (ZipEntry zipEntry in this.ZipFile.Entries)
            {
                if (zipEntry.IsDirectory)
                    continue;

                ContainerPath baseMountPath = ContainerPath.Root;
                // A root-level entry has an empty directory, which splits into no components, so
                // it stays at ContainerPath.Root.
                string directory = Path.GetDirectoryName(zipEntry.Name);
                string relativeName = Path.GetFileName(zipEntry.Name);

                // try to find cached version
                if (!paths.ContainsKey(directory))
                {
                    // not found, convert to hierarchical structure
                    string[] componentNames = directory.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string componentName in componentNames)
                    {

                        ContainerPath mountPath = baseMountPath.CreateDirectory(componentName);
                        // Each path prefix is created once and then reused, so files in the same
                        // folder share one ContainerPath object. The cache check above hits only
                        // when the raw directory string equals one of these stored ToString keys.
                        if (!paths.ContainsKey(mountPath.ToString()))
                            paths[mountPath.ToString()] = mountPath;

                        baseMountPath = paths[mountPath.ToString()];

                    }
                }
                else
                {
                    baseMountPath = paths[directory];
                }

                // An entry whose time equals DateTime.MinValue gets no modification time.
                DateTime? lastModified = zipEntry.DateTime != DateTime.MinValue ? new DateTime?(zipEntry.DateTime) : null;
                // The entity size is the uncompressed size, while the single Size header holds the
                // compressed size as a whole number formatted in the current culture.
                Entity entity = new Entity(this, relativeName, baseMountPath, null, lastModified, zipEntry.Size, new[] { new KeyValuePair<string, string>("Size", zipEntry.CompressedSize.ToString("0", CultureInfo.CurrentCulture)) });
                this.nameMap[entity.ToString()] = zipEntry;
                entities.Add(entity);
            }

            return entities;
        }

        /// <summary>
        /// Creates a stream to read an entity.
        /// </summary>
        /// <param name="entity">Entity to read.</param>
        /// <returns>Stream.</returns>
        protected override Stream OpenStream(Entity entity)
        {
            this.Load();
            
            string entryName = entity.ToString();
            // nameMap is filled only by LoadEntities, so an entity that was not loaded by this
            // container raises InvalidOperationException.
            if (!this.nameMap.ContainsKey(entryName))
                throw new InvalidOperationException();

            Stream stream = this.UncompressStream(entryName);
            this.GetStreams().TrackInUseResource(StreamSet.ResourceTypes.Memory, 1);
            StreamSet.TrackStream(stream);
            return stream;
        }

        private Stream UncompressStream(string entryName)
        {
            // Each pass extracts into a new memory stream. On any ZipException, the provider is
            // asked only while no password is set, and a password it returns is stored on both
            // this container and the archive before the retry. A second failure, a cancel, a null
            // answer or a missing provider ends in InvalidPasswordException. For example, with an
            // empty password and a provider that answers with a wrong password, the loop runs
            // twice and then throws.
            while (true)
            {
                MemoryStream stream = new MemoryStream();
                try
                {
                    this.nameMap[entryName].Extract(stream);
                }
                catch (ZipException)
                {
                    if (this.loadOptions != null && string.IsNullOrEmpty(this.password) && this.loadOptions.PasswordProvider != null)
                    {
                        PasswordRequest request = new PasswordRequest();
                        this.loadOptions.PasswordProvider.OnPasswordRequest(this, request);
                        if (!request.Cancel && request.Password != null)
                        {
                            this.password = request.Password;
                            this.ZipFile.Password = request.Password;
                            continue;
                        }
                    }
                    throw new InvalidPasswordException("Invalid password.");
                }

                // Rewound so the caller reads the extracted entry from the start.
                stream.Position = 0;
                return stream;
            }
        }
    }
}
