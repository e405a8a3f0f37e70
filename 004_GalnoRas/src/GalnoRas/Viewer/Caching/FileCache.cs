/*
 * Stores cache entries as files in the folder formed by combining cachePath and cacheSubFolder.
 * Set writes a Stream's bytes as they are, or XML-serializes any other object, into a ".dat" file
 * whose name is derived from the key. GetKeys lists the files whose names start with a prefix and
 * turns the last underscore of each name back into a dot to rebuild the key. Every file open goes
 * through OpenFile, which retries on IOException until its wait budget runs out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;

namespace GalnoRas.Viewer.Caching
{
    /// <summary>
    /// File system cache
    /// </summary>
    [ComVisible(false)]
    public class FileCache : ICache
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string cachePath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string cacheSubFolder;

        /// <summary>
        /// Total time OpenFile keeps retrying a locked or missing file. A value of zero ticks
        /// disables the limit, so the retries would never stop.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TimeSpan waitTimeout = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCache"/> class.
        /// </summary>
        /// <param name="cachePath">The cache path.</param>
        public FileCache(string cachePath)
        {
            if (cachePath == null)
            {
                throw new ArgumentNullException("cachePath");
            }
            this.cachePath = cachePath;
            // An empty sub folder makes Path.Combine return cachePath unchanged, so entries sit
            // directly in the cache path.
            this.cacheSubFolder = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCache"/> class.
        /// </summary>
        /// <param name="cachePath">The cache path.</param>
        /// <param name="cacheSubFolder">The cache sub folder.</param>
        public FileCache(string cachePath, string cacheSubFolder)
        {
            if (cachePath == null)
            {
                throw new ArgumentNullException("cachePath");
            }
            if (cacheSubFolder == null)
            {
                throw new ArgumentNullException("cacheSubFolder");
            }
            this.cachePath = cachePath;
            this.cacheSubFolder = cacheSubFolder;
        }

        /// <summary>
        /// Gets the cache path.
        /// </summary>
        /// <value>
        /// The cache path.
        /// </value>
        public string CachePath
        {
            get { return this.cachePath; }
        }

        /// <summary>
        /// Gets the cache sub folder.
        /// </summary>
        /// <value>
        /// The cache sub folder.
        /// </value>
        public string CacheSubFolder
        {
            get { return this.cacheSubFolder; }
        }

        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Set(string key, object value)
        {
            // A null value is ignored, so no file is written and any existing entry for the key
            // stays as it was.
            if (value == null)
            {
                return;
            }
            var filePath = this.GetFilePath(key);
            var stream = value as Stream;
            if (stream != null)
            {
                // FileMode.Create truncates an existing entry. FileShare.None keeps other opens
                // out while the copy runs, which is why readers rely on the retry in OpenFile.
                using (var fileStream = this.OpenFile(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    StreamHelpers2.RewindIfSeekable(stream);
                    this.CopyStream(stream, fileStream);
                }
            }
            else
            {
                using (var fileStream = this.OpenFile(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // The serializer is built from the runtime type of the value, so reading the
                    // entry back needs Deserialize called with that same type.
                    var serializer = new XmlSerializer(value.GetType());
                    serializer.Serialize(fileStream, value);
                }
            }
        }

        /// <summary>
        /// Gets the keys with specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Collection of keys.</returns>
        public IEnumerable<string> GetKeys(string filter)
        {
            var path = Path.Combine(this.CachePath, this.CacheSubFolder);
            if (!Directory.Exists(path))
            {
                // A folder that does not exist yet yields no keys instead of throwing. As an
                // iterator, this check only runs when enumeration starts.
                yield break;
            }

            // The filter is matched against stored file names, so any dot or invalid character in
            // it has to be written as an underscore.
            string[] files = Directory.GetFiles(path, filter + "*");
            for (var i = 0; i < files.Length; i++)
            {
                var key = Path.GetFileNameWithoutExtension(files[i]);
                // For example, the file "p1_html.dat" gives the name "p1_html", and replacing its
                // last underscore gives back the key "p1.html".
                var lastUnderscore = key.LastIndexOf("_", StringComparison.InvariantCultureIgnoreCase);
                var keyBuilder = new System.Text.StringBuilder(key);
                if (lastUnderscore >= 0)
                {
                    keyBuilder[lastUnderscore] = '.';
                }
                yield return keyBuilder.ToString();
            }
        }

        /// <summary>
        /// The stream is returned open, and whoever receives it must dispose it.
        /// </summary>
        private object OpenRead(string filePath)
        {
            return this.OpenFile(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        private T Deserialize<T>(string filePath)
        {
            object result;
            using (var fileStream = this.OpenFile(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var serializer = new XmlSerializer(typeof(T));
                try
                {
                    // Both caught exceptions turn into a null result, so an entry that cannot be
                    // read behaves as if it were empty.
                    result = serializer.Deserialize(fileStream);
                }
                catch (InvalidOperationException)
                {
                    result = null;
                }
                catch (NullReferenceException)
                {
                    result = null;
                }
            }
            return (T)result;
        }

        private string GetFilePath(string key)
        {
            var directoryPath = Path.Combine(this.CachePath, this.CacheSubFolder);
            // Invalid file-name characters and dots both become underscores. For example, the key
            // "p1.html" is stored as "p1_html.dat".
            var fileName = string.Join("_", key.Split(Path.GetInvalidFileNameChars())).Replace('.', '_') + ".dat";
            var file = Path.Combine(directoryPath, fileName);
            // The folder is created on first use, so Set works on a fresh cache path.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            return file;
        }

        private FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
        {
            FileStream fileStream = null;
            // Each failed open sleeps 50 ms. With the 100 ms budget, a third failure brings the
            // wait to 150 ms, which exceeds the limit and rethrows. FileNotFoundException is also
            // an IOException, so it is retried the same way.
            var timeout = new TimeSpan(0, 0, 0, 0, 50);
            var timeWaited = new TimeSpan();

            while (fileStream == null)
            {
                try
                {
                    fileStream = File.Open(path, mode, access, share);
                }
                catch (IOException)
                {
                    Thread.Sleep(timeout);
                    timeWaited += timeout;
                    if (this.waitTimeout.Ticks != 0 && timeWaited > this.waitTimeout)
                    {
                        throw;
                    }
                }
            }

            return fileStream;
        }

        private void CopyStream(Stream source, Stream target)
        {
            var buffer = new byte[81920];
            int read;
            // The loop ends when Read returns 0, which means the source stream is exhausted.
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                target.Write(buffer, 0, read);
            }
        }
    }
}
