/*
 * Converts a file-type value from the parser options enumeration into the matching value of the
 * search results enumeration through one static lookup table. The table is built once when the
 * type is first used and is only read afterwards. Any input the table lacks comes back as the
 * results enumeration's Unknown value, so callers always get a value and never an exception from a
 * missing key.
 */
using System.Collections.Generic;

/// <summary>
/// Static holder for the lookup table and its single mapping method. Each table entry pairs members
/// of the same name, except that both TEXT and TXT map to the results enumeration's TXT, so the
/// mapping is not one-to-one in reverse. A new parser option member needs its own entry here, or it
/// maps to Unknown.
/// </summary>
internal static class FileTypeMapper
{
    #region Fields

    /// <summary>
    /// Supported file types.
    /// </summary>
    private static readonly Dictionary<GalnoRas.Parser.Options.FileType, GalnoRas.Search.Results.FileType> fileTypes = new Dictionary<GalnoRas.Parser.Options.FileType, GalnoRas.Search.Results.FileType>()
    {
        { GalnoRas.Parser.Options.FileType.Unknown, GalnoRas.Search.Results.FileType.Unknown },

        { GalnoRas.Parser.Options.FileType.BMP, GalnoRas.Search.Results.FileType.BMP },
        { GalnoRas.Parser.Options.FileType.GIF, GalnoRas.Search.Results.FileType.GIF },
        { GalnoRas.Parser.Options.FileType.PNG, GalnoRas.Search.Results.FileType.PNG },
        { GalnoRas.Parser.Options.FileType.JPEG, GalnoRas.Search.Results.FileType.JPEG },
        { GalnoRas.Parser.Options.FileType.JPG, GalnoRas.Search.Results.FileType.JPG },
        { GalnoRas.Parser.Options.FileType.TIFF, GalnoRas.Search.Results.FileType.TIFF },
        { GalnoRas.Parser.Options.FileType.TIF, GalnoRas.Search.Results.FileType.TIF },
        { GalnoRas.Parser.Options.FileType.ZIP, GalnoRas.Search.Results.FileType.ZIP },
        { GalnoRas.Parser.Options.FileType.ONE, GalnoRas.Search.Results.FileType.ONE },
        { GalnoRas.Parser.Options.FileType.OST, GalnoRas.Search.Results.FileType.OST },
        { GalnoRas.Parser.Options.FileType.PST, GalnoRas.Search.Results.FileType.PST },
        { GalnoRas.Parser.Options.FileType.EMLX, GalnoRas.Search.Results.FileType.EMLX },
        { GalnoRas.Parser.Options.FileType.EML, GalnoRas.Search.Results.FileType.EML },
        { GalnoRas.Parser.Options.FileType.MSG, GalnoRas.Search.Results.FileType.MSG },
        { GalnoRas.Parser.Options.FileType.POTM, GalnoRas.Search.Results.FileType.POTM },
        { GalnoRas.Parser.Options.FileType.POTX, GalnoRas.Search.Results.FileType.POTX },
        { GalnoRas.Parser.Options.FileType.JP2, GalnoRas.Search.Results.FileType.JP2 },
        { GalnoRas.Parser.Options.FileType.DCM, GalnoRas.Search.Results.FileType.DCM },
        { GalnoRas.Parser.Options.FileType.PSD, GalnoRas.Search.Results.FileType.PSD },
        { GalnoRas.Parser.Options.FileType.PPTM, GalnoRas.Search.Results.FileType.PPTM },
        { GalnoRas.Parser.Options.FileType.WEBP, GalnoRas.Search.Results.FileType.WEBP },
        { GalnoRas.Parser.Options.FileType.EMF, GalnoRas.Search.Results.FileType.EMF },
        { GalnoRas.Parser.Options.FileType.WMF, GalnoRas.Search.Results.FileType.WMF },
        { GalnoRas.Parser.Options.FileType.DJVU, GalnoRas.Search.Results.FileType.DJVU },
        { GalnoRas.Parser.Options.FileType.POT, GalnoRas.Search.Results.FileType.POT },
        { GalnoRas.Parser.Options.FileType.PPSM, GalnoRas.Search.Results.FileType.PPSM },
        { GalnoRas.Parser.Options.FileType.PPSX, GalnoRas.Search.Results.FileType.PPSX },
        { GalnoRas.Parser.Options.FileType.XML, GalnoRas.Search.Results.FileType.XML },
        { GalnoRas.Parser.Options.FileType.MHTML, GalnoRas.Search.Results.FileType.MHTML },
        { GalnoRas.Parser.Options.FileType.ODP, GalnoRas.Search.Results.FileType.ODP },
        { GalnoRas.Parser.Options.FileType.XHTML, GalnoRas.Search.Results.FileType.XHTML },
        { GalnoRas.Parser.Options.FileType.HTML, GalnoRas.Search.Results.FileType.HTML },
        { GalnoRas.Parser.Options.FileType.HTM, GalnoRas.Search.Results.FileType.HTM },
        { GalnoRas.Parser.Options.FileType.PDF, GalnoRas.Search.Results.FileType.PDF },
        { GalnoRas.Parser.Options.FileType.RTF, GalnoRas.Search.Results.FileType.RTF },
        { GalnoRas.Parser.Options.FileType.MD, GalnoRas.Search.Results.FileType.MD },
        { GalnoRas.Parser.Options.FileType.OTT, GalnoRas.Search.Results.FileType.OTT },
        { GalnoRas.Parser.Options.FileType.TEXT, GalnoRas.Search.Results.FileType.TXT },
        { GalnoRas.Parser.Options.FileType.TXT, GalnoRas.Search.Results.FileType.TXT },
        { GalnoRas.Parser.Options.FileType.DOTM, GalnoRas.Search.Results.FileType.DOTM },
        { GalnoRas.Parser.Options.FileType.DOTX, GalnoRas.Search.Results.FileType.DOTX },
        { GalnoRas.Parser.Options.FileType.DOCM, GalnoRas.Search.Results.FileType.DOCM },
        { GalnoRas.Parser.Options.FileType.DOCX, GalnoRas.Search.Results.FileType.DOCX },
        { GalnoRas.Parser.Options.FileType.DOT, GalnoRas.Search.Results.FileType.DOT },
        { GalnoRas.Parser.Options.FileType.DOC, GalnoRas.Search.Results.FileType.DOC },
        { GalnoRas.Parser.Options.FileType.ODT, GalnoRas.Search.Results.FileType.ODT },
        { GalnoRas.Parser.Options.FileType.FB2, GalnoRas.Search.Results.FileType.FB2 },
        { GalnoRas.Parser.Options.FileType.MHT, GalnoRas.Search.Results.FileType.MHT },
        { GalnoRas.Parser.Options.FileType.EPUB, GalnoRas.Search.Results.FileType.EPUB },
        { GalnoRas.Parser.Options.FileType.PPS, GalnoRas.Search.Results.FileType.PPS },
        { GalnoRas.Parser.Options.FileType.PPTX, GalnoRas.Search.Results.FileType.PPTX },
        { GalnoRas.Parser.Options.FileType.PPT, GalnoRas.Search.Results.FileType.PPT },
        { GalnoRas.Parser.Options.FileType.CHM, GalnoRas.Search.Results.FileType.CHM },
        { GalnoRas.Parser.Options.FileType.OTS, GalnoRas.Search.Results.FileType.OTS },
        { GalnoRas.Parser.Options.FileType.ODS, GalnoRas.Search.Results.FileType.ODS },
        { GalnoRas.Parser.Options.FileType.GARVIRA, GalnoRas.Search.Results.FileType.GARVIRA },
        { GalnoRas.Parser.Options.FileType.CSV, GalnoRas.Search.Results.FileType.CSV },
        { GalnoRas.Parser.Options.FileType.XLA, GalnoRas.Search.Results.FileType.XLA },
        { GalnoRas.Parser.Options.FileType.XLTM, GalnoRas.Search.Results.FileType.XLTM },
        { GalnoRas.Parser.Options.FileType.XLTX, GalnoRas.Search.Results.FileType.XLTX },
        { GalnoRas.Parser.Options.FileType.XLT, GalnoRas.Search.Results.FileType.XLT },
        { GalnoRas.Parser.Options.FileType.XLSB, GalnoRas.Search.Results.FileType.XLSB },
        { GalnoRas.Parser.Options.FileType.XLSM, GalnoRas.Search.Results.FileType.XLSM },
        { GalnoRas.Parser.Options.FileType.XLAM, GalnoRas.Search.Results.FileType.XLAM },
        { GalnoRas.Parser.Options.FileType.XLSX, GalnoRas.Search.Results.FileType.XLSX },
        { GalnoRas.Parser.Options.FileType.XLS, GalnoRas.Search.Results.FileType.XLS }
    };

    #endregion

    /// <summary>
    /// Takes a parser option file type and returns the corresponding results file type, for example
    /// PDF gives PDF and TEXT gives TXT.
    /// </summary>
    public static GalnoRas.Search.Results.FileType MapFileType(GalnoRas.Parser.Options.FileType fileType)
    {
        // The key check comes before the indexer because the Dictionary indexer throws
        // KeyNotFoundException for a missing key. Without it, an enumeration member with no table
        // entry, or an integer cast to the enumeration, would throw instead of yielding Unknown.
        return fileTypes.ContainsKey(fileType) ? fileTypes[fileType] : GalnoRas.Search.Results.FileType.Unknown;
    }
}
