/*
 * Exposes a RAR stream's entry list as a RarPackage stored under the "Rar" key. The constructor
 * registers GetRarPackage as that key's factory, and the RarPackage property reads the key back.
 * GetRarPackage copies the content into memory, lists the entries and returns null on any failure.
 */
namespace GalnoRas.Metadata.Formats.Archive
{
    using System.Collections.Generic;
    using Common;
    using FileFormat = Common.FileFormat;

    /// <summary>
    /// Provides access to metadata in Rar
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RarRootPackage : RootMetadataPackage
    {
        private readonly ArchiveLoader zipKit;

        internal RarRootPackage(System.IO.Stream document, Options.LoadOptions loadOptions) : base(document)
        {
            this.zipKit = new ArchiveLoader(document, loadOptions);
            this.AddPropertyFactory("Rar", new Func<MetadataPackage>(this.GetRarPackage), true);
        }

        /// <summary>
        /// Gets access to Rar package.
        /// </summary>
        public RarPackage RarPackage => this.GetValue("Rar").ToClass<RarPackage>();

        internal override FileTypePackage GetFileTypePackage()
        {
            // Reports the RAR format with a fixed MIME type and the extension returned by
            // GetFileExtension.
            return new FileTypePackage(FileFormat.Rar, "application/rar", this.GetFileExtension());
        }

        private RarPackage GetRarPackage()
        {
            try
            {
                var files = new List<RarFile>();
                // Rewinds first so the copy holds the whole content even after earlier reads.
                this.GetContentStream().Seek(0, System.IO.SeekOrigin.Begin);
                var updatedDocument = new System.IO.MemoryStream();
                this.GetContentStream().CopyTo(updatedDocument);
                // CopyTo leaves the copy at its end, so it is rewound before the reader opens it.
                updatedDocument.Seek(0, System.IO.SeekOrigin.Begin);
                using (var archive = new Aspose.Zip.Rar.RarArchive(updatedDocument))
                {
                    foreach (var entry in archive.Entries)
                    {
                        var file = new RarFile(entry.Name, entry.CompressedSize, entry.UncompressedSize, entry.ModificationTime);
                        files.Add(file);
                    }
                    var package = new RarPackage(files.ToArray());
                    package.SetTotalEntries((ulong)files.Count);
                    package.CommitStore();
                    return package;
                }
            }
            catch
            {
                // Any exception, for example from a damaged archive, is logged and becomes a null
                // package instead of propagating.
                Logging.Logging.LogWarning("LoadRarPackage: Not load package");
                return null;
            }
        }
    }
}
