    /*
     * Maps file extensions to file formats, using a table built once from the supported file
     * types.
     */
    using System;
    using System.Collections.Generic;
    using GalnoRas.Metadata.Common;

    internal static class FileFormatLookup
    {
        private static readonly Dictionary<string, FileFormat> dictionary;

        static FileFormatLookup()
        {
            dictionary = new Dictionary<string, FileFormat>();
            foreach (var item in FileType.GetSupportedFileTypes())
            {
                // Add throws if two supported types share an extension, which fails the static
                // constructor.
                dictionary.Add(item.Extension, item.FileFormat);
            }
        }

        internal static FileFormat GetFileFormat(string extension)
        {
            // Only the input is lowercased; stored keys are used as given. A null extension throws
            // here.
            string ext = extension.ToLowerInvariant();
            if (dictionary.ContainsKey(ext))
            {
                return dictionary[ext];
            }

            return FileFormat.Unknown;
        }
    }
