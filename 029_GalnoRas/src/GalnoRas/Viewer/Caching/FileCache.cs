namespace GalnoRas.Viewer.Caching
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Provide access to cache file storage.
    /// </summary>
    public partial class FileCache : ICache
    {
        private readonly string cachePathValue;
        private readonly string cacheSubFolderValue;
        /// <summary>
        /// Total time OpenFile keeps retrying before it rethrows. Zero makes it retry without
        /// limit.
        /// </summary>
        private readonly System.TimeSpan retryWait = System.TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCache"/> class.
        /// </summary>
        /// <param name="cachePath">Cache directory path.</param>
        /// <exception cref="System.ArgumentNullException">cachePath</exception>
        public FileCache(string cachePath)
        {
            if (cachePath == null)
            {
                throw new System.ArgumentNullException(StringTable.Lookup(678670780));
            }

            cachePathValue = cachePath;
            cacheSubFolderValue = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCache"/> class.
        /// </summary>
        /// <param name="cachePath">Cache directory path.</param>
        /// <param name="cacheSubFolder">Symbolic name of folder where will be stored all view and its pages.</param>
        /// <exception cref="System.ArgumentNullException">
        /// cachePath
        /// or
        /// cacheSubFolder
        /// </exception>
        public FileCache(string cachePath, string cacheSubFolder)
        {
            if (cachePath == null)
            {
                throw new System.ArgumentNullException(StringTable.Lookup(678670729));
            }

            if (cacheSubFolder == null)
            {
                throw new System.ArgumentNullException(StringTable.Lookup(678670726));
            }

            cachePathValue = cachePath;
            cacheSubFolderValue = cacheSubFolder;
        }

        /// <summary>
        /// Gets the cache directory path.
        /// </summary>
        /// <value>
        /// The cache directory path.
        /// </value>
        public string CachePath
        {
            get
            {
                return cachePathValue;
            }
        }

        /// <summary>
        /// Gets the symbolic name of folder where will be stored all view and its pages.
        /// </summary>
        /// <value>
        /// The symbolic name of folder where will be stored all view and its pages.
        /// </value>
        public string CacheSubFolder
        {
            get
            {
                return cacheSubFolderValue;
            }
        }

        /// <summary>
        /// Adds view or page to cache.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item.</param>
        public void Set(string key, object value)
        {
            // A null value writes nothing and leaves any existing entry for the key in place.
            if (value == null)
            {
                return;
            }

            string path = BuildCachePath(key);
            
            if (value is Stream valueStream)
            {
                using (var fileStream = OpenFile(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Without the rewind, a stream already read to its end would be written as an
                    // empty file. A non-seekable stream is copied from its current position.
                    StreamExtensions.RewindIfSeekable(valueStream);
                    CopyStream(valueStream, fileStream);
                }

                return;
            }

            // Values that are not streams are stored as XML, so their type must be serializable by
            // XmlSerializer.
            using (var fileStream = OpenFile(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var formatter = new XmlSerializer(value.GetType());
                formatter.Serialize(fileStream, value);
            }
        }

        public IEnumerable<string> GetKeys(string filter)
        {
            return new CacheFileEnumerator(-2)
            {
                owner = this,
                filter = filter
            };
        }

        private object OpenRead(string path)
        {
            return OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        private T ReadObject<T>(string path)
        {
            object obj;
            using (FileStream stream = OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var serializer = new XmlSerializer(typeof(T));

                // Malformed or mismatched XML yields null instead of throwing, so a corrupt entry
                // reads as absent when T is a reference type.
                try
                {
                    obj = serializer.Deserialize(stream);
                }
                catch (System.InvalidOperationException)
                {
                    obj = null;
                }
                catch (System.NullReferenceException)
                {
                    obj = null;
                }
            }

            return (T)obj;
        }

        /// <summary>
        /// Creates file name from specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>File path.</returns>
        private string BuildCachePath(string key)
        {
            string folder = Path.Combine(CachePath, CacheSubFolder);

            // Invalid file-name characters are replaced by splitting on them and joining with a
            // fixed separator, and dots become underscores. Keys that differ only in those
            // characters map to the same file.
            string name = string.Join(StringTable.Lookup(678670756), key.Split(Path.GetInvalidFileNameChars()));
            name = name.Replace('.', '_');

            string path = Path.Combine(folder, name + StringTable.Lookup(678670739));

            // The folder is created on demand, so every path built here points into an existing
            // directory.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            return path;
        }

        private FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
        {
            FileStream fileStream = null;
            // A failed open, such as a file held by another writer, is retried every 50 ms. With
            // the 100 ms limit the third failure rethrows, after 150 ms of waiting.
            var retryDelay = new System.TimeSpan(0, 0, 0, 0, 50);
            System.TimeSpan waited = default;
            while (fileStream == null)
            {
                try
                {
                    fileStream = File.Open(path, mode, access, share);
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(retryDelay);
                    waited += retryDelay;
                    if (retryWait.Ticks != 0 && waited > retryWait)
                    {
                        throw;
                    }
                }
            }

            return fileStream;
        }

        private void CopyStream(Stream source, Stream destination)
        {
            // 81920 bytes matches the default buffer of Stream.CopyTo and stays below the large
            // object heap threshold.
            byte[] buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }
    }
}
