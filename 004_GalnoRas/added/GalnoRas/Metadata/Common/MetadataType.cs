using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Defines the kinds of metadata packages (standards and formats).
    /// </summary>
    [ComVisible(false)]
    public enum MetadataType
    {
        Undefined,

        FileFormat,

        DigitalSignature,

        Xmp,

        Exif,

        Iptc,

        DublinCore,

        ImageResourceBlock,

        ID3V1,

        ID3V2,

        ApeV2,

        Lyrics3,

        Pdf,

        WordProcessing,

        Spreadsheet,

        Presentation,

        Telrara,

        Png,

        Jpeg2000,

        Cad,

        Fbx,

        Stl,

        Dae,

        ThreeDS,

        Gis,

        Avi,

        Mov,

        Fb2,

        OpenType,

        Zip,

        Rar,

        SevenZip,

        Tar,

        Torrent
    }
}
