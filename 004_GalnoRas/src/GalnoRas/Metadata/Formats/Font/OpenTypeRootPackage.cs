/*
 * Opens a font file stream, wraps its content in a FontReader and registers factories that build
 * the OpenType and DigitalSignature values on request. The font factory makes the reader load its
 * data, then returns the fonts, or only the first font when the package is not loaded. The
 * signature factory returns null unless the package is loaded and the reader holds signatures. The
 * content type reported in the file type package depends on the first font's SfntVersion.
 */
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Pkcs;

namespace GalnoRas.Metadata.Formats.Font
{
    /// <summary>
    /// Represents an entry point to examine and modify an OpenType file metadata.
    /// </summary>
    [ComVisible(false)]
    public class OpenTypeRootPackage : RootMetadataPackage
    {
        private readonly FontReader container;

        internal OpenTypeRootPackage(Stream stream)
            : base(stream)
        {
            // A single reader over the base class's content stream serves both factories.
            container = new FontReader(GetContentStream());
            AddPropertyFactory("OpenType", () => GetOpenTypePackage(), true);
            AddPropertyFactory("DigitalSignature", () => GetDigitalSignaturePackage(), true);
        }

        /// <summary>Gets the metadata of a document.</summary>
        public OpenTypePackage OpenTypePackage => GetValue("OpenType").ToClass<OpenTypePackage>();

        /// <summary>Gets the metadata package of a digital signature applied to a document.</summary>
        public CmsPackage DigitalSignaturePackage
        {
            get
            {
                // On a package that is not loaded, this property throws the inspection exception
                // instead of returning the factory's null.
                Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
                return GetValue("DigitalSignature").ToClass<CmsPackage>();
            }
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            return new FileTypePackage(FileFormat.Font, GetContentType(), GetFileExtension());
        }

        private OpenTypePackage GetOpenTypePackage()
        {
            EnsureContainerValid();

            var fonts = container.GetFonts();
            // When the package is not loaded, only the first font is kept. If the reader returned
            // no fonts, fonts[0] throws IndexOutOfRangeException.
            if (!GetIsLoaded())
                fonts = new OpenTypeFont[] { fonts[0] };

            return new OpenTypePackage(fonts);
        }

        private CmsPackage GetDigitalSignaturePackage()
        {
            if (GetIsLoaded())
            {
                EnsureContainerValid();
                // Null signatures mean there is no CmsPackage. Otherwise the signatures and the
                // signature flags are passed to a new one.
                if (container.GetSignatures() == null)
                    return null;

                return new CmsPackage(container.GetSignatures(), container.GetDigitalSignatureFlags());
            }
            else
                return null;
        }

        private void EnsureContainerValid()
        {
            // LoadFontData is called only when the reader reports no digital signature.
            if (!container.GetHasDigitalSignature())
                container.LoadFontData();
        }

        private string GetContentType()
        {
            // Going through the OpenTypePackage property runs the font factory. Only the first
            // font is checked: TrueTypeOsX gives the TrueType content type, and any other version
            // gives the OpenType one.
            return OpenTypePackage.Fonts[0].SfntVersion == OpenTypeVersion.TrueTypeOsX ? "application/x-font-truetype" : "application/x-font-opentype";
        }
    }
}
