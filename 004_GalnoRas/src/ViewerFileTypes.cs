/*
 * Translates the viewer's DocumentFormat2 values into this program's FileType values through one
 * fixed lookup table, falling back to FileType.Unknown for formats the table lacks. A separate
 * extension method turns a FileType into a numeric category key by handing its Extension to
 * FileTypeResolver. The table is built once, when the class is first touched, and the shown code
 * only reads it afterwards, so the lookups share no changing state and need no call order.
 */
using GalnoRas.Viewer;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static and internal, so its members are used without an instance. GetExtensionKey is an
/// extension method, so it reads as fileType.GetExtensionKey() wherever this class's namespace is
/// in scope.
/// </summary>
internal static class ViewerFileTypes
{
    /// <summary>
    /// The table is filled by a collection initializer, which calls Add once per entry, so listing
    /// a key twice throws when the static field initializes and makes every member of the class
    /// unusable. Values may repeat: Hpg and Hpgl both give HPG, and Vcf and Vcard both give VCF, so
    /// inverting the table cannot restore a single format for those types. The comment headings
    /// group entries loosely; lookup ignores order. A format added to DocumentFormat2 but not
    /// listed here maps to FileType.Unknown.
    /// </summary>
    private static readonly Dictionary<DocumentFormat2, FileType> dicMapFileType = new Dictionary<DocumentFormat2, FileType>()
    {
        // Archives
        { DocumentFormat2.Zip, FileType.ZIP },
        { DocumentFormat2.Tar, FileType.TAR },
        { DocumentFormat2.Bz2, FileType.BZ2 },
        { DocumentFormat2.Rar, FileType.RAR },
        { DocumentFormat2.Gzip, FileType.GZ },
        { DocumentFormat2.SevenZip, FileType.SevenZip },
        // CAD
        { DocumentFormat2.Dxf, FileType.DXF },
        { DocumentFormat2.Dwg, FileType.DWG },
        { DocumentFormat2.Obj, FileType.OBJ },
        { DocumentFormat2.Plt, FileType.PLT },
        { DocumentFormat2.Cf2, FileType.CF2 },
        { DocumentFormat2.Igs, FileType.IGS },
        { DocumentFormat2.Hpg, FileType.HPG },
        { DocumentFormat2.Hpgl, FileType.HPG },
        { DocumentFormat2.Dwt, FileType.DWT },
        { DocumentFormat2.Stl, FileType.STL },
        { DocumentFormat2.Ifc, FileType.IFC },
        { DocumentFormat2.Dwf, FileType.DWF },
        { DocumentFormat2.Fbx, FileType.FBX },
        { DocumentFormat2.Dwfx, FileType.DWFX },
        { DocumentFormat2.Dgn, FileType.DGN },
        // Diagram
        { DocumentFormat2.Vsd, FileType.VSD },
        { DocumentFormat2.Vsdx, FileType.VSDX },
        { DocumentFormat2.Vss, FileType.VSS },
        { DocumentFormat2.Vssx, FileType.VSSX },
        { DocumentFormat2.Vsdm, FileType.VSDM },
        { DocumentFormat2.Vst, FileType.VST },
        { DocumentFormat2.Vstx, FileType.VSTX },
        { DocumentFormat2.Vstm, FileType.VSTM },
        { DocumentFormat2.Vssm, FileType.VSSM },
        { DocumentFormat2.Vsx, FileType.VSX },
        { DocumentFormat2.Vtx, FileType.VTX },
        { DocumentFormat2.Vdw, FileType.VDW },
        { DocumentFormat2.Vdx, FileType.VDX },
        // Ebooks
        { DocumentFormat2.Epub, FileType.EPUB },
        { DocumentFormat2.Mobi, FileType.MOBI },
        { DocumentFormat2.Azw3, FileType.AZW3 },
        // Email
        { DocumentFormat2.Msg, FileType.MSG },
        { DocumentFormat2.Eml, FileType.EML },
        { DocumentFormat2.Emlx, FileType.EMLX },
        { DocumentFormat2.Nsf, FileType.NSF },
        { DocumentFormat2.Mbox, FileType.MBOX },
        { DocumentFormat2.Pst, FileType.PST },
        { DocumentFormat2.Ost, FileType.OST },
        // Image
        { DocumentFormat2.Tif, FileType.TIF },
        { DocumentFormat2.Tiff, FileType.TIFF },
        { DocumentFormat2.Jpg, FileType.JPG },
        { DocumentFormat2.Jfif, FileType.JFIF },
        { DocumentFormat2.Jpeg, FileType.JPEG },
        { DocumentFormat2.Png, FileType.PNG },
        { DocumentFormat2.Gif, FileType.GIF },
        { DocumentFormat2.Apng, FileType.APNG },
        { DocumentFormat2.Bmp, FileType.BMP },
        { DocumentFormat2.Tga, FileType.TGA },
        { DocumentFormat2.Ico, FileType.ICO },
        { DocumentFormat2.Jp2, FileType.JP2 },
        { DocumentFormat2.Jpf, FileType.JPF },
        { DocumentFormat2.Jpx, FileType.JPX },
        { DocumentFormat2.Jpm, FileType.JPM },
        { DocumentFormat2.J2c, FileType.J2C },
        { DocumentFormat2.J2k, FileType.J2K },
        { DocumentFormat2.Jpc, FileType.JPC },
        { DocumentFormat2.Jls, FileType.JLS },
        { DocumentFormat2.Dib, FileType.DIB },
        { DocumentFormat2.Wmz, FileType.WMZ },
        { DocumentFormat2.Wmf, FileType.WMF },
        { DocumentFormat2.Emf, FileType.EMF },
        { DocumentFormat2.Emz, FileType.EMZ },
        { DocumentFormat2.Webp, FileType.WEBP },
        { DocumentFormat2.Djvu, FileType.DJVU },
        // Metafile
        { DocumentFormat2.Cgm, FileType.CGM },
        { DocumentFormat2.Pcl, FileType.PCL },
        { DocumentFormat2.Psd, FileType.PSD },
        { DocumentFormat2.Ai, FileType.AI },
        { DocumentFormat2.Psb, FileType.PSB },
        { DocumentFormat2.Dcm, FileType.DCM },
        { DocumentFormat2.Ps, FileType.PS },
        { DocumentFormat2.Eps, FileType.EPS },
        { DocumentFormat2.Odg, FileType.ODG },
        { DocumentFormat2.Fodg, FileType.FODG },
        { DocumentFormat2.Otg, FileType.OTG },
        { DocumentFormat2.Svg, FileType.SVG },
        { DocumentFormat2.Svgz, FileType.SVGZ },
        { DocumentFormat2.Htm, FileType.HTM },
        { DocumentFormat2.Html, FileType.HTML },
        { DocumentFormat2.Mht, FileType.MHT },
        // Spreadsheet
        { DocumentFormat2.Xls2003, FileType.Excel2003XML },
        { DocumentFormat2.Numbers, FileType.NUMBERS },
        { DocumentFormat2.Xml, FileType.XML },
        // OneNote
        { DocumentFormat2.One, FileType.ONE },
        // PDF
        { DocumentFormat2.Pdf, FileType.PDF },
        { DocumentFormat2.Xps, FileType.XPS },
        { DocumentFormat2.Oxps, FileType.OXPS },
        { DocumentFormat2.Tex, FileType.TEX },
        // Presentation
        { DocumentFormat2.Ppt, FileType.PPT },
        { DocumentFormat2.Pptx, FileType.PPTX },
        { DocumentFormat2.Pps, FileType.PPS },
        { DocumentFormat2.Ppsx, FileType.PPSX },
        { DocumentFormat2.Odp, FileType.ODP },
        { DocumentFormat2.Fodp, FileType.FODP },
        { DocumentFormat2.Pot, FileType.POT },
        { DocumentFormat2.Pptm, FileType.PPTM },
        { DocumentFormat2.Potx, FileType.POTX },
        { DocumentFormat2.Potm, FileType.POTM },
        { DocumentFormat2.Ppsm, FileType.PPSM },
        { DocumentFormat2.Otp, FileType.OTP },
        // Spreadsheet
        { DocumentFormat2.Xls, FileType.XLS },
        { DocumentFormat2.Xlsx, FileType.XLSX },
        { DocumentFormat2.Xlsm, FileType.XLSM },
        { DocumentFormat2.Xlsb, FileType.XLSB },
        { DocumentFormat2.Csv, FileType.CSV },
        { DocumentFormat2.Garvira, FileType.GARVIRA },
        { DocumentFormat2.Ods, FileType.ODS },
        { DocumentFormat2.Ots, FileType.OTS },
        // Text
        { DocumentFormat2.As, FileType.AS },
        { DocumentFormat2.As3, FileType.AS3 },
        { DocumentFormat2.Asm, FileType.ASM },
        { DocumentFormat2.C, FileType.C },
        { DocumentFormat2.Cc, FileType.CC },
        { DocumentFormat2.Cmake, FileType.CMAKE },
        { DocumentFormat2.Cpp, FileType.CPP },
        { DocumentFormat2.Cs, FileType.CS },
        { DocumentFormat2.Vb, FileType.VB },
        { DocumentFormat2.Css, FileType.CSS },
        { DocumentFormat2.Cxx, FileType.CXX },
        { DocumentFormat2.Diff, FileType.DIFF },
        { DocumentFormat2.Erb, FileType.ERB },
        { DocumentFormat2.Groovy, FileType.GROOVY },
        { DocumentFormat2.H, FileType.H },
        { DocumentFormat2.Haml, FileType.HAML },
        { DocumentFormat2.Hh, FileType.HH },
        { DocumentFormat2.Java, FileType.JAVA },
        { DocumentFormat2.Js, FileType.JS },
        { DocumentFormat2.Json, FileType.JSON },
        { DocumentFormat2.Less, FileType.LESS },
        { DocumentFormat2.Log, FileType.LOG },
        { DocumentFormat2.M, FileType.M },
        { DocumentFormat2.Make, FileType.MAKE },
        { DocumentFormat2.Md, FileType.MD },
        { DocumentFormat2.Ml, FileType.ML },
        { DocumentFormat2.Mm, FileType.MM },
        { DocumentFormat2.Php, FileType.PHP },
        { DocumentFormat2.Pl, FileType.PL },
        { DocumentFormat2.Properties, FileType.PROPERTIES },
        { DocumentFormat2.Py, FileType.PY },
        { DocumentFormat2.Rb, FileType.RB },
        { DocumentFormat2.Rst, FileType.RST },
        { DocumentFormat2.Sass, FileType.SASS },
        { DocumentFormat2.Scala, FileType.SCALA },
        { DocumentFormat2.Scm, FileType.SCM },
        { DocumentFormat2.Script, FileType.SCRIPT },
        { DocumentFormat2.Sh, FileType.SH },
        { DocumentFormat2.Sml, FileType.SML },
        { DocumentFormat2.Sql, FileType.SQL },
        { DocumentFormat2.Vim, FileType.VIM },
        { DocumentFormat2.Yaml, FileType.YAML },
        // Word Processing
        { DocumentFormat2.Doc, FileType.DOC },
        { DocumentFormat2.Docx, FileType.DOCX },
        { DocumentFormat2.Chm, FileType.CHM },
        { DocumentFormat2.Docm, FileType.DOCM },
        { DocumentFormat2.Dot, FileType.DOT },
        { DocumentFormat2.Dotx, FileType.DOTX },
        { DocumentFormat2.Dotm, FileType.DOTM },
        { DocumentFormat2.Rtf, FileType.RTF },
        { DocumentFormat2.Txt, FileType.TXT },
        { DocumentFormat2.Odt, FileType.ODT },
        { DocumentFormat2.Ott, FileType.OTT },
        // VCard
        { DocumentFormat2.Vcf, FileType.VCF },
        { DocumentFormat2.Vcard, FileType.VCF },
        { DocumentFormat2.Cdr, FileType.CDR },
        // CMX
        { DocumentFormat2.Cmx, FileType.CMX },
        // DNG
        { DocumentFormat2.Dng, FileType.DNG },
        // Project files
        { DocumentFormat2.Mpp, FileType.MPP },
        { DocumentFormat2.Mpt, FileType.MPT },
        { DocumentFormat2.Mpx, FileType.MPX },
        // More spreadsheet formats
        { DocumentFormat2.Xlam, FileType.XLAM },
        { DocumentFormat2.Xltm, FileType.XLTM },
        { DocumentFormat2.Xlt, FileType.XLT },
        { DocumentFormat2.Xltx, FileType.XLTX },
        { DocumentFormat2.Fods, FileType.FODS },
        // More archive formats
        { DocumentFormat2.Tgz, FileType.TGZ },
        { DocumentFormat2.Txz, FileType.TXZ },
        { DocumentFormat2.Xzip, FileType.XZ },
        { DocumentFormat2.Cpio, FileType.CPIO },
        { DocumentFormat2.Zst, FileType.Zstandard },
        { DocumentFormat2.Tzst, FileType.Tzst },
        { DocumentFormat2.TarZst, FileType.TarZst },
        { DocumentFormat2.Iso, FileType.Iso },
        { DocumentFormat2.PowerShellScript, FileType.PS1 },
        { DocumentFormat2.PowerShellScriptModule, FileType.PSM1 },
        { DocumentFormat2.PowerhShellScriptModuleManifest, FileType.PSD1 },
    };

    /// <summary>
    /// Converts a viewer format to a FileType. Unlisted formats give FileType.Unknown rather than
    /// an exception, so callers must treat Unknown as unsupported instead of catching errors. For
    /// example, DocumentFormat2.Hpgl returns FileType.HPG, the same as DocumentFormat2.Hpg, while
    /// any format absent from the table returns Unknown.
    /// </summary>
    public static FileType ToViewerFileType(DocumentFormat2 format)
    {
        // ContainsKey followed by the indexer does two lookups, but the indexer cannot throw
        // KeyNotFoundException here because the key was just confirmed. The table is never written
        // after initialization in this code, so nothing can remove the key between the check and
        // the read.
        if (dicMapFileType.ContainsKey(format))
            return dicMapFileType[format];
        else
            return FileType.Unknown;
    }
    /// <summary>
    /// Yields whatever integer FileTypeResolver.GetCategoryId assigns to the type's Extension, so
    /// two FileType values that share an extension get the same key.
    /// </summary>
    public static int GetExtensionKey(this FileType fileType)
    {
        // The FileType is not null-checked before its Extension is read. Called on a null
        // reference, this extension method throws NullReferenceException rather than
        // ArgumentNullException.
        return FileTypeResolver.GetCategoryId(fileType.Extension);
    }

    private sealed class FileTypeBox
    {
        public FileType ViewerType;
    }
}
