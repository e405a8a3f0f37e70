using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Provides methods and properties to work with the metadata of VCard (.vcr) files.
    /// </summary>
    [ComVisible(false)]
    public class VCardRootPackage : RootMetadataPackage
    {
        internal VCardRootPackage(Stream source)
            : base(source)
        {
            // CreateVCardPackage is registered for the "VCard" key that the VCardPackage property
            // reads.
            AddPropertyFactory("VCard", CreateVCardPackage, true);
        }

        /// <summary>
        /// A property used for get access to embedded VCardPackage.
        /// </summary>
        public VCardPackage VCardPackage => GetValue("VCard").ToClass<VCardPackage>();

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Vcard, "text/vcard", GetFileExtension());
        }

        private VCardPackage CreateVCardPackage()
        {
            VCardReader2 loader = new VCardReader2(GetContentStream());
            VCardCard[] vCardPackages = loader.ReadCards();

            // When not loaded, only the first card is kept. An empty card array throws
            // IndexOutOfRangeException here, and a null one throws NullReferenceException.
            if(!GetIsLoaded())
                vCardPackages = new VCardCard[] {vCardPackages[0]};

            return new VCardPackage(vCardPackages);
        }
    }
}
