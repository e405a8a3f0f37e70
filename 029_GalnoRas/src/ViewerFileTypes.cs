/*
 * Translates FileFormat2 values into FileType values through one static table, and turns a
 * FileType into a format code by passing its extension to MimeTypeResolver. The table is built
 * once, before the type is first used, and the code here only reads it afterwards. GetFileType is
 * a plain lookup that does not fail on an unlisted format but falls back to FileType.Unknown.
 * Callers can chain the two methods to go from a FileFormat2 to a numeric code.
 */
using GalnoRas.Viewer;
using System.Collections.Generic;

/// <summary>
/// Static and without mutable state of its own, so both methods can be called without an instance
/// or any setup.
/// </summary>
internal static class ViewerFileTypes
{
    /// <summary>
    /// Filled with index-initializer syntax, which assigns through the indexer, so a key listed
    /// twice keeps its later value silently instead of throwing as Add would. Several formats share
    /// one FileType, so the table cannot be inverted: Hpg and Hpgl give HPG, Vcf and Vcard give
    /// VCF, SevenZip and SevenZ give SevenZip, and Xzip and Xz give XZ. Close variants such as Tif
    /// and Tiff, or Jpg, Jpeg and Jfif, keep separate FileTypes, and some targets differ from their
    /// keys, such as Gzip to GZ, Zst to Zstandard and Xls2003 to Excel2003XML.
    /// </summary>
    private static readonly Dictionary<FileFormat2, FileType> FormatToFileType = new Dictionary<FileFormat2, FileType>
    {
        [FileFormat2.Dxf] = FileType.DXF,
        [FileFormat2.Dwg] = FileType.DWG,
        [FileFormat2.Obj] = FileType.OBJ,
        [FileFormat2.Plt] = FileType.PLT,
        [FileFormat2.Cf2] = FileType.CF2,
        [FileFormat2.Igs] = FileType.IGS,
        [FileFormat2.Hpg] = FileType.HPG,
        [FileFormat2.Hpgl] = FileType.HPG,
        [FileFormat2.Dwt] = FileType.DWT,
        [FileFormat2.Stl] = FileType.STL,
        [FileFormat2.Ifc] = FileType.IFC,
        [FileFormat2.Dwf] = FileType.DWF,
        [FileFormat2.Fbx] = FileType.FBX,
        [FileFormat2.Dwfx] = FileType.DWFX,
        [FileFormat2.Dgn] = FileType.DGN,
        [FileFormat2.Vsd] = FileType.VSD,
        [FileFormat2.Vsdx] = FileType.VSDX,
        [FileFormat2.Vss] = FileType.VSS,
        [FileFormat2.Vssx] = FileType.VSSX,
        [FileFormat2.Vsdm] = FileType.VSDM,
        [FileFormat2.Vst] = FileType.VST,
        [FileFormat2.Vstx] = FileType.VSTX,
        [FileFormat2.Vstm] = FileType.VSTM,
        [FileFormat2.Vssm] = FileType.VSSM,
        [FileFormat2.Vsx] = FileType.VSX,
        [FileFormat2.Vtx] = FileType.VTX,
        [FileFormat2.Vdw] = FileType.VDW,
        [FileFormat2.Vdx] = FileType.VDX,

        [FileFormat2.Epub] = FileType.EPUB,
        [FileFormat2.Mobi] = FileType.MOBI,
        [FileFormat2.Azw3] = FileType.AZW3,

        [FileFormat2.Msg] = FileType.MSG,
        [FileFormat2.Eml] = FileType.EML,
        [FileFormat2.Emlx] = FileType.EMLX,
        [FileFormat2.Nsf] = FileType.NSF,
        [FileFormat2.Mbox] = FileType.MBOX,
        [FileFormat2.Pst] = FileType.PST,
        [FileFormat2.Ost] = FileType.OST,

        [FileFormat2.Tif] = FileType.TIF,
        [FileFormat2.Tiff] = FileType.TIFF,
        [FileFormat2.Jpg] = FileType.JPG,
        [FileFormat2.Jfif] = FileType.JFIF,
        [FileFormat2.Jpeg] = FileType.JPEG,
        [FileFormat2.Png] = FileType.PNG,
        [FileFormat2.Gif] = FileType.GIF,
        [FileFormat2.Apng] = FileType.APNG,
        [FileFormat2.Bmp] = FileType.BMP,
        [FileFormat2.Tga] = FileType.TGA,
        [FileFormat2.Ico] = FileType.ICO,
        [FileFormat2.Jp2] = FileType.JP2,
        [FileFormat2.Jpf] = FileType.JPF,
        [FileFormat2.Jpx] = FileType.JPX,
        [FileFormat2.Jpm] = FileType.JPM,
        [FileFormat2.J2c] = FileType.J2C,
        [FileFormat2.J2k] = FileType.J2K,
        [FileFormat2.Jpc] = FileType.JPC,
        [FileFormat2.Jls] = FileType.JLS,
        [FileFormat2.Dib] = FileType.DIB,
        [FileFormat2.Wmz] = FileType.WMZ,
        [FileFormat2.Wmf] = FileType.WMF,
        [FileFormat2.Emf] = FileType.EMF,
        [FileFormat2.Emz] = FileType.EMZ,
        [FileFormat2.Webp] = FileType.WEBP,
        [FileFormat2.Djvu] = FileType.DJVU,
        [FileFormat2.Cgm] = FileType.CGM,
        [FileFormat2.Pcl] = FileType.PCL,
        [FileFormat2.Psd] = FileType.PSD,
        [FileFormat2.Ai] = FileType.AI,
        [FileFormat2.Psb] = FileType.PSB,
        [FileFormat2.Dcm] = FileType.DCM,
        [FileFormat2.Ps] = FileType.PS,
        [FileFormat2.Eps] = FileType.EPS,
        [FileFormat2.Odg] = FileType.ODG,
        [FileFormat2.Fodg] = FileType.FODG,
        [FileFormat2.Otg] = FileType.OTG,
        [FileFormat2.Svg] = FileType.SVG,
        [FileFormat2.Svgz] = FileType.SVGZ,

        [FileFormat2.Htm] = FileType.HTM,
        [FileFormat2.Html] = FileType.HTML,
        [FileFormat2.Mht] = FileType.MHT,
        [FileFormat2.Xls2003] = FileType.Excel2003XML,
        [FileFormat2.Numbers] = FileType.NUMBERS,
        [FileFormat2.Xml] = FileType.XML,
        [FileFormat2.One] = FileType.ONE,
        [FileFormat2.Pdf] = FileType.PDF,
        [FileFormat2.Xps] = FileType.XPS,
        [FileFormat2.Oxps] = FileType.OXPS,
        [FileFormat2.Tex] = FileType.TEX,
        [FileFormat2.Ofd] = FileType.OFD,
        [FileFormat2.Ppt] = FileType.PPT,
        [FileFormat2.Pptx] = FileType.PPTX,
        [FileFormat2.Pps] = FileType.PPS,
        [FileFormat2.Ppsx] = FileType.PPSX,
        [FileFormat2.Odp] = FileType.ODP,
        [FileFormat2.Fodp] = FileType.FODP,
        [FileFormat2.Pot] = FileType.POT,
        [FileFormat2.Pptm] = FileType.PPTM,
        [FileFormat2.Potx] = FileType.POTX,
        [FileFormat2.Potm] = FileType.POTM,
        [FileFormat2.Ppsm] = FileType.PPSM,
        [FileFormat2.Otp] = FileType.OTP,
        [FileFormat2.Xls] = FileType.XLS,
        [FileFormat2.Xlsx] = FileType.XLSX,
        [FileFormat2.Xlsm] = FileType.XLSM,
        [FileFormat2.Xlsb] = FileType.XLSB,
        [FileFormat2.Csv] = FileType.CSV,
        [FileFormat2.Garvira] = FileType.GARVIRA,
        [FileFormat2.Ods] = FileType.ODS,
        [FileFormat2.Ots] = FileType.OTS,
        [FileFormat2.As] = FileType.AS,
        [FileFormat2.As3] = FileType.AS3,
        [FileFormat2.Asm] = FileType.ASM,
        [FileFormat2.C] = FileType.C,
        [FileFormat2.Cc] = FileType.CC,
        [FileFormat2.Cmake] = FileType.CMAKE,
        [FileFormat2.Cpp] = FileType.CPP,
        [FileFormat2.Cs] = FileType.CS,
        [FileFormat2.Vb] = FileType.VB,
        [FileFormat2.Css] = FileType.CSS,
        [FileFormat2.Cxx] = FileType.CXX,
        [FileFormat2.Diff] = FileType.DIFF,
        [FileFormat2.Erb] = FileType.ERB,
        [FileFormat2.Groovy] = FileType.GROOVY,
        [FileFormat2.H] = FileType.H,
        [FileFormat2.Haml] = FileType.HAML,
        [FileFormat2.Hh] = FileType.HH,
        [FileFormat2.Java] = FileType.JAVA,
        [FileFormat2.Js] = FileType.JS,
        [FileFormat2.Json] = FileType.JSON,
        [FileFormat2.Less] = FileType.LESS,
        [FileFormat2.Log] = FileType.LOG,
        [FileFormat2.M] = FileType.M,
        [FileFormat2.Make] = FileType.MAKE,
        [FileFormat2.Md] = FileType.MD,
        [FileFormat2.Ml] = FileType.ML,
        [FileFormat2.Mm] = FileType.MM,
        [FileFormat2.Php] = FileType.PHP,
        [FileFormat2.Pl] = FileType.PL,
        [FileFormat2.Properties] = FileType.PROPERTIES,
        [FileFormat2.Py] = FileType.PY,
        [FileFormat2.Rb] = FileType.RB,
        [FileFormat2.Rst] = FileType.RST,
        [FileFormat2.Sass] = FileType.SASS,
        [FileFormat2.Scala] = FileType.SCALA,
        [FileFormat2.Scm] = FileType.SCM,
        [FileFormat2.Script] = FileType.SCRIPT,
        [FileFormat2.Sh] = FileType.SH,
        [FileFormat2.Sml] = FileType.SML,
        [FileFormat2.Sql] = FileType.SQL,
        [FileFormat2.Vim] = FileType.VIM,
        [FileFormat2.Yaml] = FileType.YAML,
        [FileFormat2.Doc] = FileType.DOC,
        [FileFormat2.Docx] = FileType.DOCX,
        [FileFormat2.Chm] = FileType.CHM,
        [FileFormat2.Docm] = FileType.DOCM,
        [FileFormat2.Dot] = FileType.DOT,
        [FileFormat2.Dotx] = FileType.DOTX,
        [FileFormat2.Dotm] = FileType.DOTM,
        [FileFormat2.Rtf] = FileType.RTF,
        [FileFormat2.Txt] = FileType.TXT,
        [FileFormat2.Odt] = FileType.ODT,
        [FileFormat2.Ott] = FileType.OTT,
        [FileFormat2.Vcf] = FileType.VCF,
        [FileFormat2.Vcard] = FileType.VCF,
        [FileFormat2.Cdr] = FileType.CDR,
        [FileFormat2.Cmx] = FileType.CMX,
        [FileFormat2.Dng] = FileType.DNG,
        [FileFormat2.Mpp] = FileType.MPP,
        [FileFormat2.Mpt] = FileType.MPT,
        [FileFormat2.Mpx] = FileType.MPX,
        [FileFormat2.Xlam] = FileType.XLAM,
        [FileFormat2.Xltm] = FileType.XLTM,
        [FileFormat2.Xlt] = FileType.XLT,
        [FileFormat2.Xltx] = FileType.XLTX,
        [FileFormat2.Fods] = FileType.FODS,
        [FileFormat2.Zip] = FileType.ZIP,
        [FileFormat2.Tar] = FileType.TAR,
        [FileFormat2.Bz2] = FileType.BZ2,
        [FileFormat2.Rar] = FileType.RAR,
        [FileFormat2.Gzip] = FileType.GZ,
        [FileFormat2.SevenZip] = FileType.SevenZip,
        [FileFormat2.SevenZ] = FileType.SevenZip,
        [FileFormat2.Tgz] = FileType.TGZ,
        [FileFormat2.Xzip] = FileType.XZ,
        [FileFormat2.Xz] = FileType.XZ,
        [FileFormat2.Txz] = FileType.TXZ,
        [FileFormat2.Cpio] = FileType.CPIO,
        [FileFormat2.Zst] = FileType.Zstandard,
        [FileFormat2.Tzst] = FileType.Tzst,
        [FileFormat2.TarZst] = FileType.TarZst,
        [FileFormat2.Iso] = FileType.Iso,
        [FileFormat2.Lha] = FileType.Lha,
        [FileFormat2.Cab] = FileType.Cab,
        [FileFormat2.PowerShellScript] = FileType.PS1,
        [FileFormat2.PowerShellScriptModule] = FileType.PSM1,
        [FileFormat2.PowerhShellScriptModuleManifest] = FileType.PSD1,
    };

    /// <summary>
    /// Looks the format up in the table and returns its FileType, or FileType.Unknown when the
    /// table has no entry. For example, Hpgl returns HPG, the same as Hpg, PowerShellScript returns
    /// PS1, and a format absent from the table returns Unknown.
    /// </summary>
    public static FileType GetFileType(FileFormat2 format)
	{
		// Checking for the key before indexing means a missing format never raises
		// KeyNotFoundException from the indexer.
		if (FormatToFileType.ContainsKey(format))
		{
			// Reads the value whose key the check above confirmed, so the key is looked up twice.
			return FormatToFileType[format];
		}
		// Unknown is the only fallback; callers test for it to detect formats the table does not
		// list.
		return FileType.Unknown;
	}

	/// <summary>
	/// Passes only the FileType's extension to MimeTypeResolver.GetFormatCode and returns that
	/// result unchanged, so no other property of the FileType affects the code. Formats that
	/// GetFileType maps to the same FileType, such as Vcf and Vcard, therefore reach this call with
	/// the same extension.
	/// </summary>
	public static int GetExtensionKey(FileType fileType)
	{
		return MimeTypeResolver.GetFormatCode(fileType.Extension);
	}
}
