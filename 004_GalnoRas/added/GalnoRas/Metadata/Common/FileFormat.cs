using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Defines the file formats (format families) the library recognizes.
    /// </summary>
    [ComVisible(false)]
    public enum FileFormat
    {
        Unknown,

        Avi,

        Bmp,

        Cr2,

        Dae,

        Diagram,

        Dicom,

        DjVu,

        Dng,

        Dwg,

        Dxf,

        Email,

        Emf,

        Eml,

        Epub,

        Fb2,

        Fbx,

        Flv,

        Font,

        Gif,

        Gis,

        Heif,

        Jpeg,

        Jpeg2000,

        Matroska,

        Mov,

        Mp3,

        Msg,

        Note,

        OneNote,

        OpenType,

        Pdf,

        Png,

        Presentation,

        ProjectManagement,

        Psd,

        Rar,

        SevenZip,

        Spreadsheet,

        Stl,

        Tar,

        Telrara,

        ThreeDS,

        Tiff,

        Torrent,

        VCard,

        Wav,

        WebP,

        Wmf,

        WordProcessing,

        Zip,

        Vcard = VCard
    }
}
