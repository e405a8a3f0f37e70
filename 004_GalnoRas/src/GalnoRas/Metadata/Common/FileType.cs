/*
 * Defines a closed catalogue of known file types, each pairing a display description, a lowercase
 * dot-prefixed extension and a broader FileFormat category. Instances exist only as the static
 * readonly fields below, built through a private constructor that stamps each with a sequential
 * ordinal from a shared static counter, so ordinals follow declaration order. The static
 * constructor then gathers those fields into supportedTypes, which both GetSupportedFileTypes and
 * FromExtension read. FromExtension normalises a caller's extension, scans that array and falls
 * back to Unknown. Several extensions can share one FileFormat, as the JPEG, Matroska and Zip
 * groups show.
 */
namespace GalnoRas.Metadata.Common;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Equality here is reference identity, since no Equals override is defined. The constructor is
/// private, so the static fields are the only instances, and callers test a type by comparing with
/// == against fields such as FileType.PDF.
/// </summary>
[ComVisible(false)]
public class FileType
{
    /// <summary>
    /// Human-readable name, not unique: JPEG, JPG and JPE, for example, all carry the same text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string description;

    /// <summary>
    /// Stored lowercase with a leading dot. FromExtension compares against this value exactly, so a
    /// new entry must follow the same form or it can never be found.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string extension;

    /// <summary>
    /// Coarser category than the extension, with many entries mapping to one value: .zip, .zipx,
    /// .jar and .cbz all map to FileFormat.Zip.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly FileFormat fileFormat;

    /// <summary>
    /// Position in declaration order, taken from nextOrdinal at construction. It equals the type's
    /// index in supportedTypes because that array lists the types in the same order.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int ordinal;

    /// <summary>
    /// Shared counter consumed by the constructor. C# runs static field initializers in textual
    /// order, and this one sits above every instance field, so the counter is 0 when Unknown is
    /// built: Unknown gets ordinal 0, TORRENT 1 and PDF 2.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static int nextOrdinal = 0;

    /// <summary>
    /// The post-increment hands out the current counter value and then advances it. Every call
    /// happens during type initialization, which the runtime runs once.
    /// </summary>
    private FileType(string description, string extension, FileFormat fileFormat)
    {
        this.description = description;
        this.extension = extension;
        this.fileFormat = fileFormat;
        ordinal = nextOrdinal++;
    }

    public string Description => this.description;

    public string Extension => this.extension;

    public FileFormat FileFormat => this.fileFormat;

    /// <summary>
    /// Yields the bare extension rather than the description, so formatting PDF as a string shows
    /// ".pdf".
    /// </summary>
    public override string ToString()
    {
        return this.extension;
    }

    /// <summary>
    /// Returns the index of this type in supportedTypes, as long as that array keeps declaration
    /// order.
    /// </summary>
    internal int GetOrdinal()
    {
        return this.ordinal;
    }

    /// <summary>
    /// Filled only in the static constructor, after every instance field exists. A type declared
    /// below but left out of that array still gets an ordinal, yet FromExtension cannot find it and
    /// GetSupportedFileTypes does not list it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FileType[] supportedTypes;

    /// <summary>
    /// Fallback returned by FromExtension when nothing matches. It is declared first, so it takes
    /// ordinal 0 and is the first entry scanned.
    /// </summary>
    public static readonly FileType Unknown = new FileType("Unknown file type", string.Empty, FileFormat.Unknown);

    // Non-containers below.
    public static readonly FileType TORRENT = new FileType("BitTorrent File", ".torrent", FileFormat.Torrent);

    // Office formats below.
    public static readonly FileType PDF = new FileType("Portable Document Format", ".pdf", FileFormat.Pdf);
    public static readonly FileType PPT = new FileType("Microsoft PowerPoint Presentation", ".ppt", FileFormat.Presentation);
    public static readonly FileType PPTX = new FileType("Microsoft PowerPoint Open XML Presentation", ".pptx", FileFormat.Presentation);
    public static readonly FileType POTX = new FileType("Microsoft PowerPoint Open XML Presentation Template", ".potx", FileFormat.Presentation);
    public static readonly FileType PPTM = new FileType("Microsoft PowerPoint 2007—2013 Macro-Enabled Open XML Presentation", ".pptm", FileFormat.Presentation);
    public static readonly FileType POTM = new FileType("Microsoft PowerPoint 97-2003 Macro-Enabled Presentation Template", ".potm", FileFormat.Presentation);
    public static readonly FileType PPS = new FileType("Microsoft PowerPoint Presentation", ".pps", FileFormat.Presentation);
    public static readonly FileType PPSX = new FileType("Microsoft PowerPoint Open XML Slide Show", ".ppsx", FileFormat.Presentation);
    public static readonly FileType PPSM = new FileType("Microsoft PowerPoint 2007—2013 Macro-Enabled Presentation", ".ppsm", FileFormat.Presentation);
    public static readonly FileType POT = new FileType("Microsoft PowerPoint 97-2003 Presentation", ".pot", FileFormat.Presentation);
    public static readonly FileType XLS = new FileType("Microsoft Excel Spreadsheet", ".xls", FileFormat.Spreadsheet);
    public static readonly FileType XLSX = new FileType("Microsoft Excel 2007-2010 Open XML Spreadsheet", ".xlsx", FileFormat.Spreadsheet);
    public static readonly FileType XLSM = new FileType("Microsoft Excel Open XML Macro-Enabled Spreadsheet", ".xlsm", FileFormat.Spreadsheet);
    public static readonly FileType XLT = new FileType("Microsoft Excel Spreadsheet Template", ".xlt", FileFormat.Spreadsheet);
    public static readonly FileType XLTX = new FileType("Microsoft Excel Open XML Spreadsheet Template", ".xltx", FileFormat.Spreadsheet);
    public static readonly FileType XLTM = new FileType("Microsoft Excel Open XML Macro-Enabled Spreadsheet Template", ".xltm", FileFormat.Spreadsheet);
    public static readonly FileType XLSB = new FileType("Microsoft Excel Binary Spreadsheet", ".xlsb", FileFormat.Spreadsheet);
    public static readonly FileType ODS = new FileType("OpenDocument Spreadsheet", ".ods", FileFormat.Spreadsheet);
    public static readonly FileType DOC = new FileType("Microsoft Word Document", ".doc", FileFormat.WordProcessing);
    public static readonly FileType DOCX = new FileType("Microsoft Word Open XML Document", ".docx", FileFormat.WordProcessing);
    public static readonly FileType DOT = new FileType("Microsoft Word Document Template", ".dot", FileFormat.WordProcessing);
    public static readonly FileType DOTX = new FileType("Microsoft Word Open XML Document Template", ".dotx", FileFormat.WordProcessing);
    public static readonly FileType DOCM = new FileType("Microsoft Word Open XML Macro-Enabled Document", ".docm", FileFormat.WordProcessing);
    public static readonly FileType DOTM = new FileType("Microsoft Word Open XML Macro-Enabled Document Template", ".dotm", FileFormat.WordProcessing);
    public static readonly FileType ODT = new FileType("OpenDocument Text", ".odt", FileFormat.WordProcessing);

    // TIFF images below.
    public static readonly FileType TIF = new FileType("GeoTIFF Image", ".tif", FileFormat.Tiff);
    /// <summary>
    /// TIF and TIFF are distinct instances sharing FileFormat.Tiff, so code wanting any TIFF should
    /// compare FileFormat rather than the instance.
    /// </summary>
    public static readonly FileType TIFF = new FileType("Tagged Image File Format", ".tiff", FileFormat.Tiff);

    // Raster images below.
    public static readonly FileType JPEG = new FileType("JPEG Image", ".jpeg", FileFormat.Jpeg);
    /// <summary>
    /// The three JPEG spellings are separate entries with the same description and format.
    /// FromExtension returns whichever one matches the input exactly, so ".jpg" gives JPG, not
    /// JPEG.
    /// </summary>
    public static readonly FileType JPG = new FileType("JPEG Image", ".jpg", FileFormat.Jpeg);
    public static readonly FileType JPE = new FileType("JPEG Image", ".jpe", FileFormat.Jpeg);
    public static readonly FileType PSD = new FileType("Adobe Photoshop Document", ".psd", FileFormat.Psd);

    // JPEG 2000 images below.
    public static readonly FileType JP2 = new FileType("JPEG 2000 Core Image File", ".jp2", FileFormat.Jpeg2000);
    public static readonly FileType J2K = new FileType("JPEG 2000 Core Image File", ".j2k", FileFormat.Jpeg2000);
    public static readonly FileType JPF = new FileType("JPEG 2000 Core Image File", ".jpf", FileFormat.Jpeg2000);
    public static readonly FileType JPX = new FileType("JPEG 2000 Core Image File", ".jpx", FileFormat.Jpeg2000);
    public static readonly FileType JPM = new FileType("JPEG 2000 Core Image File", ".jpm", FileFormat.Jpeg2000);
    public static readonly FileType MJ2 = new FileType("JPEG 2000 Core Image File", ".mj2", FileFormat.Jpeg2000);

    // GIF <https://www.loc.gov/preservation/digital/formats/fdd/fdd000133.shtml>.
    public static readonly FileType GIF = new FileType("Graphical Interchange Format File", ".gif", FileFormat.Gif);

    // PNG, ISO 15948 | Portable Network Graphics.
    public static readonly FileType PNG = new FileType("Portable Network Graphics", ".png", FileFormat.Png);

    // BMP
    public static readonly FileType BMP = new FileType("Bitmap Picture", ".bmp", FileFormat.Bmp);

    // WMF, Microsoft Windows Metafile, used primarily for clip art and other vector-based graphics [Wikipedia].
    public static readonly FileType WMF = new FileType("Windows Metafile", ".wmf", FileFormat.Wmf);

    // Enhanced Metafile (EMF) format is an extension of the WMF format [Wikipedia].
    public static readonly FileType EMF = new FileType("Enhanced Windows Metafile", ".emf", FileFormat.Emf);

    public static readonly FileType DJVU = new FileType("DjVu Image", ".djvu", FileFormat.DjVu);
    public static readonly FileType DJV = new FileType("DjVu Image", ".djv", FileFormat.DjVu);

    // Visio diagrams below.
    public static readonly FileType VDX = new FileType("Visio Drawing XML File", ".vdx", FileFormat.Diagram);
    public static readonly FileType VSD = new FileType("Visio Drawing File", ".vsd", FileFormat.Diagram);
    public static readonly FileType VSDX = new FileType("Visio Drawing", ".vsdx", FileFormat.Diagram);
    public static readonly FileType VSS = new FileType("Visio Stencil File", ".vss", FileFormat.Diagram);
    public static readonly FileType VSX = new FileType("Visio Stencil XML File", ".vsx", FileFormat.Diagram);
    public static readonly FileType VTX = new FileType("Visio Drawing Template File", ".vtx", FileFormat.Diagram);

    // Microsoft OneNote File Format
    public static readonly FileType ONE = new FileType("Microsoft OneNote File Format", ".one", FileFormat.Note);

    // Project formats below.
    public static readonly FileType MPP = new FileType("Microsoft Project File", ".mpp", FileFormat.ProjectManagement);
    public static readonly FileType MPT = new FileType("Microsoft Project Template File", ".mpt", FileFormat.ProjectManagement);

    // Audio formats below.
    public static readonly FileType WAV = new FileType("Waveform Audio File Format", ".wav", FileFormat.Wav);
    public static readonly FileType MP3 = new FileType("MPEG-2 Audio Layer III", ".mp3", FileFormat.Mp3);

    // Video formats below.
    public static readonly FileType AVI = new FileType("Audio Video Interleave File", ".avi", FileFormat.Avi);
    public static readonly FileType FLV = new FileType("Animate Video File", ".flv", FileFormat.Flv);
    public static readonly FileType TELRARA = new FileType("Advanced Systems Format File", ".telrara", FileFormat.Telrara);
    public static readonly FileType MOV = new FileType("Apple QuickTime Movie", ".mov", FileFormat.Mov);
    /// <summary>
    /// QT and MOV both carry FileFormat.Mov, so code branching on format treats a ".qt" file the
    /// same as a ".mov" file.
    /// </summary>
    public static readonly FileType QT = new FileType("Apple QuickTime Movie", ".qt", FileFormat.Mov);
    public static readonly FileType MKA = new FileType("Matroska Audio File", ".mka", FileFormat.Matroska);
    public static readonly FileType MKV = new FileType("Matroska Video File", ".mkv", FileFormat.Matroska);
    public static readonly FileType MK3D = new FileType("Matroska 3D Video File", ".mk3d", FileFormat.Matroska);
    public static readonly FileType WEBM = new FileType("Matroska Video File", ".webm", FileFormat.Matroska);

    // Archive formats below.
    public static readonly FileType ZIP = new FileType("Archive File Format", ".zip", FileFormat.Zip);
    public static readonly FileType ZIPX = new FileType("Archive File Format", ".zipx", FileFormat.Zip);
    /// <summary>
    /// JAR is given FileFormat.Zip, like ZIPX, so code branching on FileFormat treats it as a zip
    /// archive.
    /// </summary>
    public static readonly FileType JAR = new FileType("Archive File Format", ".jar", FileFormat.Zip);

    // Virtual Card Format (VCard) is a standard format for exchanging contact information, including fields such as name, organization, address, telephone, photo, URLs and e-mail address [Wikipedia].
    public static readonly FileType VCF = new FileType("Virtual Card Format", ".vcf", FileFormat.VCard);
    public static readonly FileType VCR = new FileType("Virtual Card Format", ".vcr", FileFormat.VCard);

    // EPUB
    public static readonly FileType EPUB = new FileType("Electronic Publication", ".epub", FileFormat.Epub);

    // A TrueType file is a data file used to define font character shapes and other font features within a computer's operating system.
    public static readonly FileType TTF = new FileType("TrueType Font File", ".ttf", FileFormat.OpenType);

    // A TrueType Collection (often referred to by the filename extension .TTC) is a font file consisting of several TrueType font files combined into a single file for efficiency of storage.
    public static readonly FileType TTC = new FileType("TrueType Font Collection File", ".ttc", FileFormat.OpenType);

    // OpenType is a format for scalable computer fonts.
    public static readonly FileType OTF = new FileType("OpenType Font File", ".otf", FileFormat.OpenType);

    // An OpenType collection is a font file format that comprises more than one OpenType font.
    public static readonly FileType OTC = new FileType("OpenType Font Collection File", ".otc", FileFormat.OpenType);

    // DXF is a vector file format developed by Autodesk for enabling data interoperability between AutoCAD and other programs.
    public static readonly FileType DXF = new FileType("Drawing Exchange Format File", ".dxf", FileFormat.Dxf);

    // DWG is a binary file format used for storing two and three-dimensional design data and metadata.
    public static readonly FileType DWG = new FileType("AutoCAD Drawing Database File", ".dwg", FileFormat.Dwg);

    // An EML file is an email message saved in the Internet Message Format [Fileinfo].
    public static readonly FileType EML = new FileType("Microsoft E-Mail Message", ".eml", FileFormat.Eml);

    // An MSG file is an email message saved in Microsoft Outlook format [Wikipedia].
    public static readonly FileType MSG = new FileType("Microsoft Outlook Mail Message", ".msg", FileFormat.Msg);

    // WebP is a raster graphics file format that provides both lossy and lossless compression for images on the web [Wikipedia].
    public static readonly FileType WEBP = new FileType("WebP Image", ".webp", FileFormat.WebP);

    public static readonly FileType DICOM = new FileType("DICOM Image", ".dicom", FileFormat.Dicom);

    // High Efficiency Image Format is a file format for individual images or image sequences.
    public static readonly FileType HEIF = new FileType("High-Efficiency Container Image", ".heif", FileFormat.Heif);
    public static readonly FileType HEIC = new FileType("High-Efficiency Container Image", ".heic", FileFormat.Heif);

    // Digital Negative (DNG) - is an open, non-proprietary file format designed to address the issue of camera raw file format compatibility.
    public static readonly FileType DNG = new FileType("Digital Negative Specification", ".dng", FileFormat.Dng);

    public static readonly FileType CR2 = new FileType("Digital photography RAW format created by Canon", ".cr2", FileFormat.Cr2);

    /// <summary>
    /// FromExtension can return this type for ".crw", but its FileFormat is Unknown, so a check on
    /// FileFormat alone cannot tell it apart from the Unknown entry.
    /// </summary>
    public static readonly FileType CRW = new FileType("Canon Raw Image File", ".crw", FileFormat.Unknown);

    // 7zip
    public static readonly FileType SEVENZIP = new FileType("7z Archive File Format", ".7z", FileFormat.SevenZip);

    // rar
    public static readonly FileType RAR = new FileType("Rar Archive File Format", ".rar", FileFormat.Rar);

    // tar
    public static readonly FileType TAR = new FileType("Tar Archive File Format", ".tar", FileFormat.Tar);

    // 3DS
    public static readonly FileType THREEDS = new FileType("3DS File Format", ".3ds", FileFormat.ThreeDS);

    // DAE
    public static readonly FileType DAE = new FileType("Dae File Format", ".dae", FileFormat.Dae);

    // FBX
    public static readonly FileType FBX = new FileType("Fbx File Format", ".fbx", FileFormat.Fbx);

    // STL
    public static readonly FileType STL = new FileType("Stl File Format", ".stl", FileFormat.Stl);

    // SHP
    public static readonly FileType SHP = new FileType("Shp File Format", ".shp", FileFormat.Gis);

    // GEOJSON
    public static readonly FileType GEOJSON = new FileType("GeoJson File Format", ".geojson", FileFormat.Gis);

    // TOPOJSON
    public static readonly FileType TOPOJSON = new FileType("TopoJson File Format", ".topojson", FileFormat.Gis);

    // GML
    public static readonly FileType GML = new FileType("Gml File Format", ".gml", FileFormat.Gis);

    // OSM
    public static readonly FileType OSM = new FileType("Osm File Format", ".osm", FileFormat.Gis);

    // KML
    public static readonly FileType KML = new FileType("Kml File Format", ".kml", FileFormat.Gis);

    // GPX
    public static readonly FileType GPX = new FileType("Gpx File Format", ".gpx", FileFormat.Gis);

    /// <summary>
    /// The comic book archives reuse the category of their container: .cb7 maps to SevenZip, .cbr
    /// to Rar, .cbt to Tar and .cbz to Zip.
    /// </summary>
    public static readonly FileType CBSEVEN = new FileType("A CB7 file refers to Comic Book 7-Zip Archive", ".cb7", FileFormat.SevenZip);
    public static readonly FileType CBRAR = new FileType("A Comic Book Archive (CBA) file", ".cbr", FileFormat.Rar);
    public static readonly FileType CBTAR = new FileType("A Comic Book Archive (CBA) file", ".cbt", FileFormat.Tar);
    public static readonly FileType CBZIP = new FileType("A Comic Book Archive (CBA) file", ".cbz", FileFormat.Zip);

    // A FictionBook 2.0 (.fb2) eBook file.
    public static readonly FileType FB2 = new FileType("A FictionBook 2.0 eBook file", ".fb2", FileFormat.Fb2);

    /// <summary>
    /// C# guarantees this runs after all static field initializers above, so no element read here
    /// is null. The array must list types in declaration order to keep index and ordinal equal, and
    /// it must include every new field for that type to be discoverable.
    /// </summary>
    static FileType()
    {
        supportedTypes = new FileType[]
        {
            Unknown,
            TORRENT,
            PDF,
            PPT, PPTX, POTX, PPTM, POTM, PPS, PPSX, PPSM, POT,
            XLS, XLSX, XLSM, XLT, XLTX, XLTM, XLSB, ODS,
            DOC, DOCX, DOT, DOTX, DOCM, DOTM, ODT,
            TIF, TIFF,
            JPEG, JPG, JPE, PSD,
            JP2, J2K, JPF, JPX, JPM, MJ2,
            GIF,
            PNG,
            BMP,
            WMF,
            EMF,
            DJVU, DJV,
            VDX, VSD, VSDX, VSS, VSX, VTX,
            ONE,
            MPP, MPT,
            WAV,
            MP3,
            AVI,
            FLV,
            TELRARA,
            MOV, QT,
            MKA, MKV, MK3D, WEBM,
            ZIP, ZIPX, JAR,
            VCF, VCR,
            EPUB,
            TTF, TTC, OTF, OTC,
            DXF,
            DWG,
            EML,
            MSG,
            WEBP,
            DICOM,
            HEIF, HEIC,
            DNG,
            CR2,
            CRW,
            SEVENZIP,
            RAR,
            TAR,
            THREEDS,
            DAE,
            FBX,
            STL,
            SHP, GEOJSON, TOPOJSON, GML, OSM, KML, GPX,
            CBSEVEN, CBRAR, CBTAR, CBZIP,
            FB2,
        };
    }

    // Returns a sequence of supported file types.
    public static IEnumerable<FileType> GetSupportedFileTypes()
    {
        // Hands back the shared array itself, typed as a sequence, in declaration order starting
        // with Unknown.
        return supportedTypes;
    }

    /// <summary>
    /// Matches by extension, with or without a leading dot and in any letter case.
    /// </summary>
    public static FileType FromExtension(string fileExtension)
    {
        // Lowering with the invariant culture makes the match independent of the current culture.
        // Every stored extension is lowercase, so "JPG" and ".Jpg" both become ".jpg" and match. A
        // null argument throws a NullReferenceException here.
        var extension = fileExtension.ToLowerInvariant();
        // Accepts bare extensions such as "pdf" by prefixing the dot that the stored values carry.
        // Input that already starts with a dot is left as it is.
        if (!extension.StartsWith("."))
            extension = "." + extension;

        // Linear scan over the entries in declaration order, where the first exact, ordinal string
        // match wins.
        foreach (var type in supportedTypes)
        {
            if (type.Extension == extension)
                return type;
        }

        // Reached when no extension matches, as with ".xyz", so callers get Unknown rather than
        // null.
        return Unknown;
    }
}
