/*
 * Lists the entries of a tar archive as metadata. The constructor registers LoadTarPackage as the
 * factory for the "Tar" property, and the TarPackage getter reads that value back. Loading copies
 * the whole content stream into memory, opens it as a TarArchive and records each entry's name and
 * length as a TarFile. It then wraps the list in a TarPackage along with the entry count. If
 * anything fails, it logs a warning and yields null.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Logging;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Zip.Tar;
using System;

namespace GalnoRas.Metadata.Formats.Archive
{
    /// <summary>
    /// Represents Tar archive metadata package.
    /// </summary>
    [ComVisible(false)]
    public class TarRootPackage : RootMetadataPackage
    {
        private readonly ArchiveLoader handler;
        /// <summary>
        /// Initializes a new instance of the <see cref="TarRootPackage"/> class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        internal TarRootPackage(Stream stream, Options.LoadOptions loadOptions) : base(stream) 
        {
            handler = new ArchiveLoader(stream, loadOptions);
            AddPropertyFactory("Tar", LoadTarPackage, true);
        }
        /// <summary>
        /// Gets the Tar package.
        /// </summary>
        /// <value>The Tar package. May be <c>null</c> if the package is unavailable.</value>
        public TarPackage TarPackage { get { return GetValue("Tar").ToClass<TarPackage>(); } }
        internal override FileTypePackage GetFileTypePackage() 
        { 
            return new FileTypePackage(FileFormat.Tar, "application/tar", GetFileExtension()); 
        }
        private TarPackage LoadTarPackage() 
        {
            var tarfilelist = new List<TarFile>();
            try
            {
                // CopyTo starts reading from the current position, so the content stream is
                // rewound first; otherwise earlier reads would leave entries out of the copy.
                GetContentStream().Seek(0, System.IO.SeekOrigin.Begin);
                Stream stream = new MemoryStream();
                GetContentStream().CopyTo(stream);
                // CopyTo leaves the in-memory copy positioned at its end, so it is rewound before
                // the archive reads it.
                stream.Seek(0, SeekOrigin.Begin);
                using (TarArchive tarchive = new TarArchive(stream)) 
                {
                    foreach (TarEntry entry in tarchive.Entries)
                    {
                        TarFile tarfile = new TarFile(entry.Name, (ulong)entry.Length);
                        tarfilelist.Add(tarfile);
                    }
                    TarPackage tarPackage = new TarPackage(tarfilelist.ToArray());
                    // The total is the number of entries collected; for example, an archive with
                    // three entries gives 3.
                    tarPackage.SetTotalEntries((ulong)tarfilelist.Count);
                    tarPackage.CommitStore();
                    return tarPackage;
                }
            }
            catch
            {
                // Any exception from the copy or the tar parsing ends here, which is why
                // TarPackage can be null.
                Logging.Logging.LogWarning("LoadTarPackage: Not load package");
                return null;
            }
        }
    }
}
