using System;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Xmp;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Import
{
    /// <summary>
    /// Represents import manager.
    /// </summary>
    [ComVisible(false)]
    public class ImportManager
    {
        /// <summary>
        /// The package that receives imported data. It is stored as given, with no null check.
        /// </summary>
        private readonly RootMetadataPackage rootMetadataPackage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportManager"/> class.
        /// </summary>
        /// <param name="rootMetadataPackage">The root metadata package.</param>
        public ImportManager(RootMetadataPackage rootMetadataPackage)
        {
            this.rootMetadataPackage = rootMetadataPackage;
        }

        /// <summary>
        /// Import data by file path
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="format">Import file format.</param>
        /// <param name="importOptions">Import options.</param>
        public void Import(string filePath, ImportFormat format, ImportOptions importOptions)
        {
            CreateImporter(format, importOptions).Save(filePath);
        }

        /// <summary>
        /// Import data by stream
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="format">Import file format.</param>
        /// <param name="importOptions">Import options.</param>
        public void Import(Stream stream, ImportFormat format, ImportOptions importOptions)
        {
            CreateImporter(format, importOptions).Save(stream);
        }

        /// <summary>
        /// Maps an import format to the holder that performs the import. Only JSON is handled; any
        /// other value throws ArgumentOutOfRangeException before anything is read or written.
        /// </summary>
        private MetadataHolder CreateImporter(ImportFormat format, ImportOptions importOptions)
        {
            switch (format)
            {
                case ImportFormat.Json:
                    // Options of another type passed with JSON throw InvalidCastException at this
                    // cast, while null passes through the cast unchanged.
                    return new JsonMetadataImporter(rootMetadataPackage, (JsonImportOptions)importOptions);
               default:
                    throw new ArgumentOutOfRangeException("format", format, null);
            }
        }
    }
}
