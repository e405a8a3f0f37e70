using GalnoRas.Metadata.Common;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Archive
{
    /// <summary>
    /// Represents Zip metadata package.
    /// </summary>
    [ComVisible(false)]
    public class ZipRootPackage : RootMetadataPackage
    {
        /// <summary> Initializes a new instance of the <see cref="ZipRootPackage" /> class.</summary>
        /// <param name="stream">The input stream.</param>
        internal ZipRootPackage(Stream stream) : base(stream)
        {
            // The Zip package is read by LoadZipPackage when first requested.
            AddPropertyFactory("Zip", LoadZipPackage, true);
        }

        /// <summary>
        /// Gets the zip package.
        /// </summary>
        /// <value>The zip package. May be <c>null</c> if the package is unavailable.</value>
        public ZipPackage ZipPackage { get { return GetValue("Zip").ToClass<ZipPackage>(); } }

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Zip, "application/zip", GetFileExtension());
        }

        internal override void Save(Stream data)
        {
            // Without a Zip entry in the property map there is nothing to write.
            if (!GetPropertyMap().ContainsKey("Zip")) { return; }
            // An unchanged package writes nothing, so data is left untouched.
            if (!ZipPackage.HasPendingChanges())
            {
                return;
            }
            // Writes the package, including any edited Comment, to data.
            new ZipArchiveReader(data).Write(ZipPackage);
        }

        private ZipPackage LoadZipPackage() 
        { 
            var zipHandler = new ZipArchiveReader(GetContentStream());
            var zipPackage = zipHandler.ReadPackage();
            return zipPackage;
        }
    }
}
