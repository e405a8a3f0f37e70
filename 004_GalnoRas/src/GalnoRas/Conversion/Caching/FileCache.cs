/*
 * Stores each cached MemoryStream as its own file in one directory, named after its key, and reads
 * it back as a new MemoryStream. The constructor creates the directory, so Set and TryGetValue can
 * assume it exists.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Caching
{
    /// <summary>
    /// Cache providing by file system
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public sealed class FileCache : ICache
    {
        private readonly string _cachePath;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cachePath"></param>
        public FileCache(string cachePath)
        {
            _cachePath = cachePath;
            // CreateDirectory also creates any missing parent folders of the cache path.
            if (!Directory.Exists(_cachePath))
            {
                Directory.CreateDirectory(_cachePath);
            }
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Set(string key, object value)
        {
            // A null value is ignored, so any file already stored for this key stays as it was.
            if (value == null)
            {
                return;
            }

            byte[] bytes;
            // FileMode.Create overwrites an existing file for the same key, so the latest Set
            // wins.
            using (var fileStream = new FileStream(GetCachePath(key), FileMode.Create))
            {
                // The value must be a MemoryStream. ToArray copies its whole content regardless of
                // the stream's current Position.
                bytes = ((MemoryStream)value).ToArray();
                fileStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Get
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>true of false if found</returns>
        public bool TryGetValue(string key, out object value)
        {
            var cachePath = GetCachePath(key);
            if (File.Exists(cachePath))
            {
                // Each hit reads the whole file into a fresh stream at position 0, so callers
                // never share or move a cached stream.
                value = new MemoryStream(File.ReadAllBytes(cachePath));
                return true;
            }

            value = null;
            return false;
        }

        public IEnumerable<string> GetKeys(string filter)
        {
            return new string[0];
        }

        private string GetCachePath(string key)
        {
            // The key is used as the file name. For example, the key "doc_page1" maps to
            // "doc_page1.cache" inside the cache directory.
            return Path.Combine(_cachePath, string.Format("{0}.cache", key));
        }

    }
}
