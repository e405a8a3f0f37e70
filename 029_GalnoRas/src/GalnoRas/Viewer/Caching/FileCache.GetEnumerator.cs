using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalnoRas.Viewer.Caching
{
    /// <summary>
    /// Local file system cache.
    /// </summary>
    public partial class FileCache : ICache
    {
        /// <summary>
        /// Enumerates the original names of the cached files whose names start with the specified prefix.
        /// </summary>
        /// <param name="prefix">The file name prefix.</param>
        /// <returns>The original names of the matching cached files.</returns>
        public IEnumerable<string> GetEnumerator(string prefix)
        {
            // If the cache folder does not exist the sequence is empty. Being an iterator, nothing
            // here runs until the caller starts enumerating.
            string root = Path.Combine(CachePath, CacheSubFolder);

            if (Directory.Exists(root))
            {
                string[] files = Directory.GetFiles(root, prefix + StringTable.Lookup(678437555));

                for (int i = 0; i < files.Length; i++)
                {
                    string nameWithoutExt = Path.GetFileNameWithoutExtension(files[i]);
                    // The last match of the marker is taken, so any earlier occurrence in the name
                    // stays as it is.
                    int index = nameWithoutExt.LastIndexOf(StringTable.Lookup(678670756), StringComparison.InvariantCultureIgnoreCase);

                    StringBuilder stringBuilder = new StringBuilder(nameWithoutExt);
                    // Only the first character of that match is replaced with '.'; the rest of the
                    // name is kept.
                    stringBuilder[index] = '.';

                    string originalFile = stringBuilder.ToString();

                    yield return originalFile;
                }
            }
        }
    }
}
