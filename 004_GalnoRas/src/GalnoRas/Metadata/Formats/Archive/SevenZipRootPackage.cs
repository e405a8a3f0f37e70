/*
 * Exposes a 7z stream's entries as a SevenZipPackage under the "SevenZip" key. The constructor
 * registers GetSevenZipPackage as that key's factory, and the SevenZipPackage property reads the
 * key. The factory copies the content stream to memory, builds one SevenZipFile per archive entry
 * and yields null when reading fails.
 */
namespace GalnoRas.Metadata.Formats.Archive
{
    using System.Collections.Generic;
    using Common;
    using Tagging;
    using FileFormat = Common.FileFormat;

    /// <summary>
    /// Provides access to metadata in Seven Zip
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SevenZipRootPackage : RootMetadataPackage
    {
        private readonly ArchiveLoader zipKit;

        internal SevenZipRootPackage(System.IO.Stream document, Options.LoadOptions loadOptions) : base(document)
        {
            this.zipKit = new ArchiveLoader(document, loadOptions);
            this.AddPropertyFactory("SevenZip", new Func<MetadataPackage>(this.GetSevenZipPackage), true);
        }

        /// <summary>
        /// Gets access to Seven Zip package.
        /// </summary>
        public SevenZipPackage SevenZipPackage => this.GetValue("SevenZip").ToClass<SevenZipPackage>();
       
        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.SevenZip, "application/sevenzip", this.GetFileExtension());
        }

        private SevenZipPackage GetSevenZipPackage()
        {
            try
            {
                var files = new List<SevenZipFile>();
                // The shared content stream may have been read already, so it is rewound to copy
                // all of it.
                this.GetContentStream().Seek(0, System.IO.SeekOrigin.Begin);
                var updatedDocument = new System.IO.MemoryStream();
                this.GetContentStream().CopyTo(updatedDocument);
                // CopyTo leaves the position at the end, so the copy is rewound before the reader
                // starts.
                updatedDocument.Seek(0, System.IO.SeekOrigin.Begin);
                using (var archive = new Aspose.Zip.SevenZip.SevenZipArchive(updatedDocument))
                {
                    foreach (var entry in archive.Entries)
                    {
                        var file = new SevenZipFile(entry.Name, entry.CompressedSize, entry.UncompressedSize, entry.ModificationTime);
                        files.Add(file);
                    }
                    // TotalEntries is set from the number of entries read, so an archive with
                    // three entries yields Files of length 3 and TotalEntries 3.
                    var package = new SevenZipPackage(files.ToArray());
                    package.SetTotalEntries((ulong)files.Count);
                    package.CommitStore();
                    return package;
                }
            }
            catch
            {
                // Every exception is caught and logged, so callers get a null package rather than
                // an error.
                Logging.Logging.LogWarning("LoadSevenZipPackage: Not load package");
                return null;
            }
        }
    }
}
