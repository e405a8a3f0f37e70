/*
 * Translates a DocumentFormat2 value into the matching DocumentFormat value with one switch. Most
 * members map to the member of the same name, but a few collapse onto a neighbouring format or
 * differ in spelling. Any value with no case ends in a FileTypeNotSupportedException instead of a
 * default, so callers get either a DocumentFormat or an exception, never a fallback value.
 */
using GalnoRas.Merger.Exceptions;

/// <summary>
/// Holds no state, so MapFormat needs no setup before it is called.
/// </summary>
internal static class FileTypeMapper2
{
	public static DocumentFormat MapFormat(DocumentFormat2 format)
	{
		// Each case returns directly, so nothing falls through; a DocumentFormat2 member added
		// without a case here reaches the throw below.
		switch (format)
		{
		case DocumentFormat2.Doc:
			return DocumentFormat.Doc;
		case DocumentFormat2.Docx:
			return DocumentFormat.Docx;
		case DocumentFormat2.Docm:
			return DocumentFormat.Docm;
		case DocumentFormat2.Dot:
			return DocumentFormat.Dot;
		case DocumentFormat2.Dotm:
			return DocumentFormat.Dotm;
		case DocumentFormat2.Dotx:
			return DocumentFormat.Dotx;
		case DocumentFormat2.Odt:
			return DocumentFormat.Odt;
		case DocumentFormat2.Ott:
			return DocumentFormat.Ott;
		case DocumentFormat2.Html:
			return DocumentFormat.Html;
		case DocumentFormat2.Mht:
			return DocumentFormat.Mht;
		case DocumentFormat2.Rtf:
			return DocumentFormat.Rtf;
		case DocumentFormat2.Txt:
			return DocumentFormat.Txt;
		case DocumentFormat2.Xls:
			return DocumentFormat.Xls;
		case DocumentFormat2.Xlsx:
			return DocumentFormat.Xlsx;
		case DocumentFormat2.Csv:
			return DocumentFormat.Csv;
		// Template formats get no DocumentFormat member of their own here: Xlt returns Xls, just
		// as Xltx returns Xlsx further down.
		case DocumentFormat2.Xlt:
			return DocumentFormat.Xls;
		case DocumentFormat2.Xlsb:
			return DocumentFormat.Xlsb;
		case DocumentFormat2.Xlsm:
			return DocumentFormat.Xlsm;
		case DocumentFormat2.Xltx:
			return DocumentFormat.Xlsx;
		case DocumentFormat2.Xltm:
			return DocumentFormat.Xlsx;
		case DocumentFormat2.Ods:
			return DocumentFormat.Ods;
		case DocumentFormat2.Pdf:
			return DocumentFormat.Pdf;
		case DocumentFormat2.Xps:
			return DocumentFormat.Xps;
		case DocumentFormat2.Epub:
			return DocumentFormat.Epub;
		case DocumentFormat2.Tex:
			return DocumentFormat.Tex;
		case DocumentFormat2.Ppt:
			return DocumentFormat.Ppt;
		case DocumentFormat2.Pptx:
			return DocumentFormat.Pptx;
		case DocumentFormat2.Pps:
			return DocumentFormat.Pps;
		case DocumentFormat2.Ppsx:
			return DocumentFormat.Ppsx;
		case DocumentFormat2.Odp:
			return DocumentFormat.Odp;
		case DocumentFormat2.Otp:
			return DocumentFormat.Otp;
		case DocumentFormat2.Pptm:
			return DocumentFormat.Pptm;
		case DocumentFormat2.Ppsm:
			return DocumentFormat.Ppsm;
		case DocumentFormat2.Vsd:
			return DocumentFormat.Vsd;
		case DocumentFormat2.Vsdx:
			return DocumentFormat.Vsdx;
		case DocumentFormat2.Vsdm:
			return DocumentFormat.Vsdm;
		case DocumentFormat2.Vssx:
			return DocumentFormat.Vssx;
		case DocumentFormat2.Vssm:
			return DocumentFormat.Vssm;
		case DocumentFormat2.Vtx:
			return DocumentFormat.Vtx;
		case DocumentFormat2.Vstm:
			return DocumentFormat.Vstm;
		case DocumentFormat2.Vdx:
			return DocumentFormat.Vdx;
		case DocumentFormat2.Vstx:
			return DocumentFormat.Vstx;
		case DocumentFormat2.Vsx:
			return DocumentFormat.Vsx;
		case DocumentFormat2.One:
			return DocumentFormat.One;
		// Image formats map one to one, with Jpg and Jpeg kept as separate members instead of
		// merged.
		case DocumentFormat2.Bmp:
			return DocumentFormat.Bmp;
		case DocumentFormat2.Png:
			return DocumentFormat.Png;
		case DocumentFormat2.Jpg:
			return DocumentFormat.Jpg;
		case DocumentFormat2.Jpeg:
			return DocumentFormat.Jpeg;
		case DocumentFormat2.Gif:
			return DocumentFormat.Gif;
		case DocumentFormat2.Tif:
			return DocumentFormat.Tif;
		case DocumentFormat2.Tiff:
			return DocumentFormat.Tiff;
		case DocumentFormat2.Svg:
			return DocumentFormat.Svg;
		case DocumentFormat2.Emf:
			return DocumentFormat.Emf;
		case DocumentFormat2.Zip:
			return DocumentFormat.Zip;
		case DocumentFormat2.Tar:
			return DocumentFormat.Tar;
		case DocumentFormat2.Rar:
			return DocumentFormat.Rar;
		case DocumentFormat2.Bz2:
			return DocumentFormat.Bz2;
		// Names differ here: Gzip returns Gz, and SevenZip below returns SevenZ.
		case DocumentFormat2.Gzip:
			return DocumentFormat.Gz;
		case DocumentFormat2.Xlam:
			return DocumentFormat.Xlam;
		case DocumentFormat2.Svgz:
			return DocumentFormat.Svgz;
		case DocumentFormat2.Emz:
			return DocumentFormat.Emz;
		case DocumentFormat2.SevenZip:
			return DocumentFormat.SevenZ;
		}
		// Reached for any value without a case, including integers cast to DocumentFormat2 that
		// name no member; string.Format then prints the member name, or the bare number for such
		// undefined values.
		throw new FileTypeNotSupportedException(string.Format("Conversion from '{0}' type is not supported", format));
	}
}
