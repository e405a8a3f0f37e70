/// <summary>
/// Translates between three format enumerations: DocumentFormat2 to the merger's FileType through
/// SourceFormats, and FileType to DocumentFormat through TargetFormats. Forward lookups index the
/// dictionaries directly, while ToSourceFormat and ToFileTypeFromTarget scan the values and return
/// the key of the first match. TargetFormats starts empty and is filled by the static constructor;
/// the field initializers run first, so both dictionaries exist before InitializeTargetFormats adds
/// to them. A lookup that finds nothing throws rather than returning a default.
/// </summary>
internal static class FileTypeMapping {
    /// <summary>
    /// Each FileType value appears under exactly one DocumentFormat2 key here, so the reverse scan
    /// in ToSourceFormat has a single answer per type. The collection initializer calls Add, so a
    /// repeated key would make type initialization fail. MHTML and ERR, which TargetFormats knows,
    /// have no entry here.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<DocumentFormat2, GalnoRas.Merger.Domain.FileType> SourceFormats = new System.Collections.Generic.Dictionary<DocumentFormat2, GalnoRas.Merger.Domain.FileType>()
    {
        {DocumentFormat2.Zip, GalnoRas.Merger.Domain.FileType.ZIP},
        {DocumentFormat2.Gzip, GalnoRas.Merger.Domain.FileType.GZ },
        {DocumentFormat2.SevenZip, GalnoRas.Merger.Domain.FileType.SevenZ },
        {DocumentFormat2.Tar, GalnoRas.Merger.Domain.FileType.TAR },
        {DocumentFormat2.Rar, GalnoRas.Merger.Domain.FileType.RAR },
        {DocumentFormat2.Bz2, GalnoRas.Merger.Domain.FileType.BZ2 },
        {DocumentFormat2.Vsd, GalnoRas.Merger.Domain.FileType.VSD },
        {DocumentFormat2.Vsdx, GalnoRas.Merger.Domain.FileType.VSDX },
        {DocumentFormat2.Vssx, GalnoRas.Merger.Domain.FileType.VSSX },
        {DocumentFormat2.Vsdm, GalnoRas.Merger.Domain.FileType.VSDM },
        {DocumentFormat2.Vstx, GalnoRas.Merger.Domain.FileType.VSTX },
        {DocumentFormat2.Vstm, GalnoRas.Merger.Domain.FileType.VSTM },
        {DocumentFormat2.Vssm, GalnoRas.Merger.Domain.FileType.VSSM },
        {DocumentFormat2.Vsx, GalnoRas.Merger.Domain.FileType.VSX },
        {DocumentFormat2.Vtx, GalnoRas.Merger.Domain.FileType.VTX },
        {DocumentFormat2.Vdx, GalnoRas.Merger.Domain.FileType.VDX },
        {DocumentFormat2.Epub, GalnoRas.Merger.Domain.FileType.EPUB },
        {DocumentFormat2.Tif, GalnoRas.Merger.Domain.FileType.TIF },
        {DocumentFormat2.Tiff, GalnoRas.Merger.Domain.FileType.TIFF },
        {DocumentFormat2.Jpg, GalnoRas.Merger.Domain.FileType.JPG },
        {DocumentFormat2.Jpeg, GalnoRas.Merger.Domain.FileType.JPEG },
        {DocumentFormat2.Png, GalnoRas.Merger.Domain.FileType.PNG },
        {DocumentFormat2.Gif, GalnoRas.Merger.Domain.FileType.GIF },
        {DocumentFormat2.Bmp, GalnoRas.Merger.Domain.FileType.BMP },
        {DocumentFormat2.Emf, GalnoRas.Merger.Domain.FileType.EMF },
        {DocumentFormat2.Emz, GalnoRas.Merger.Domain.FileType.EMZ },
        {DocumentFormat2.Ps, GalnoRas.Merger.Domain.FileType.PS },
        {DocumentFormat2.Svg, GalnoRas.Merger.Domain.FileType.SVG },
        {DocumentFormat2.Svgz, GalnoRas.Merger.Domain.FileType.SVGZ },
        {DocumentFormat2.Html, GalnoRas.Merger.Domain.FileType.HTML },
        {DocumentFormat2.Mht, GalnoRas.Merger.Domain.FileType.MHT },
        {DocumentFormat2.One, GalnoRas.Merger.Domain.FileType.ONE },
        {DocumentFormat2.Pdf, GalnoRas.Merger.Domain.FileType.PDF },
        {DocumentFormat2.Xps, GalnoRas.Merger.Domain.FileType.XPS },
        {DocumentFormat2.Tex, GalnoRas.Merger.Domain.FileType.TEX },
        {DocumentFormat2.Ppt, GalnoRas.Merger.Domain.FileType.PPT },
        {DocumentFormat2.Pptx, GalnoRas.Merger.Domain.FileType.PPTX },
        {DocumentFormat2.Pps, GalnoRas.Merger.Domain.FileType.PPS },
        {DocumentFormat2.Ppsx, GalnoRas.Merger.Domain.FileType.PPSX },
        {DocumentFormat2.Odp, GalnoRas.Merger.Domain.FileType.ODP },
        {DocumentFormat2.Pptm, GalnoRas.Merger.Domain.FileType.PPTM },
        {DocumentFormat2.Ppsm, GalnoRas.Merger.Domain.FileType.PPSM },
        {DocumentFormat2.Otp, GalnoRas.Merger.Domain.FileType.OTP },
        {DocumentFormat2.Xls, GalnoRas.Merger.Domain.FileType.XLS },
        {DocumentFormat2.Xlsx, GalnoRas.Merger.Domain.FileType.XLSX },
        {DocumentFormat2.Xlsm, GalnoRas.Merger.Domain.FileType.XLSM },
        {DocumentFormat2.Xlam, GalnoRas.Merger.Domain.FileType.XLAM },
        {DocumentFormat2.Xlsb, GalnoRas.Merger.Domain.FileType.XLSB },
        {DocumentFormat2.Csv, GalnoRas.Merger.Domain.FileType.CSV },
        {DocumentFormat2.Garvira, GalnoRas.Merger.Domain.FileType.GARVIRA },
        {DocumentFormat2.Ods, GalnoRas.Merger.Domain.FileType.ODS },
        {DocumentFormat2.Doc, GalnoRas.Merger.Domain.FileType.DOC },
        {DocumentFormat2.Docx, GalnoRas.Merger.Domain.FileType.DOCX },
        {DocumentFormat2.Docm, GalnoRas.Merger.Domain.FileType.DOCM },
        {DocumentFormat2.Dot, GalnoRas.Merger.Domain.FileType.DOT },
        {DocumentFormat2.Dotx, GalnoRas.Merger.Domain.FileType.DOTX },
        {DocumentFormat2.Dotm, GalnoRas.Merger.Domain.FileType.DOTM },
        {DocumentFormat2.Rtf, GalnoRas.Merger.Domain.FileType.RTF },
        {DocumentFormat2.Txt, GalnoRas.Merger.Domain.FileType.TXT },
        {DocumentFormat2.Odt, GalnoRas.Merger.Domain.FileType.ODT },
        {DocumentFormat2.Ott, GalnoRas.Merger.Domain.FileType.OTT },
        {DocumentFormat2.Xltm, GalnoRas.Merger.Domain.FileType.XLTM },
        {DocumentFormat2.Xltx, GalnoRas.Merger.Domain.FileType.XLTX },
        {DocumentFormat2.Xlt, GalnoRas.Merger.Domain.FileType.XLT },
        {DocumentFormat2.Wav ,GalnoRas.Merger.Domain.FileType.WAV },
        {DocumentFormat2.Mp3 ,GalnoRas.Merger.Domain.FileType.MP3 }
    };
    /// <summary>
    /// Keyed by FileType, so one DocumentFormat can sit under several keys: MHT and MHTML both map
    /// to Mht, and TXT and ERR both map to Txt. This makes the reverse lookup in
    /// ToFileTypeFromTarget depend on enumeration order for those two formats.
    /// </summary>
    private static System.Collections.Generic.Dictionary<GalnoRas.Merger.Domain.FileType, DocumentFormat> TargetFormats = new System.Collections.Generic.Dictionary<GalnoRas.Merger.Domain.FileType, DocumentFormat>();

    static FileTypeMapping()
    {
        // Dictionary.Add throws on a repeated key. Adding a FileType twice in
        // InitializeTargetFormats therefore makes this constructor fail, and every later use of
        // the class then throws TypeInitializationException.
        FileTypeMapping.InitializeTargetFormats();
    }

    public static GalnoRas.Merger.Domain.FileType ToFileType(DocumentFormat2 format)
    {
        // The indexer throws KeyNotFoundException for a DocumentFormat2 that has no entry; there
        // is no fallback value.
        return FileTypeMapping.SourceFormats[format];
    }

    public static DocumentFormat2 ToSourceFormat(GalnoRas.Merger.Domain.FileType fileType)
    {
        System.Collections.Generic.KeyValuePair<DocumentFormat2, GalnoRas.Merger.Domain.FileType> keyValuePair;
        // The scan walks every entry, so its cost grows with the table. The first value equal to
        // fileType wins, and that value is unique in SourceFormats; for example, FileType.SevenZ
        // gives DocumentFormat2.SevenZip.
        foreach (System.Collections.Generic.KeyValuePair<DocumentFormat2, GalnoRas.Merger.Domain.FileType> keyValuePair1 in FileTypeMapping.SourceFormats)
        {
            keyValuePair = keyValuePair1;
            // Enum equality is exact, so related types such as JPG and JPEG stay separate entries
            // and never match each other.
            if (keyValuePair.Value == fileType)
            {
                DocumentFormat2 key = keyValuePair.Key;
                return key;
            }
        }
        // Reached for FileType values that are absent from SourceFormats, such as MHTML or ERR.
        // The message names the requested type.
        throw new System.ArgumentException(string.Format("Can't find key associated with {0}.", fileType));
    }

    /// <summary>
    /// Called once, from the static constructor. The list does not mirror SourceFormats: it adds
    /// MHTML and ERR, and its archive entries GZ and SevenZ map to Gz and SevenZ, while
    /// SourceFormats uses Gzip and SevenZip.
    /// </summary>
    private static void InitializeTargetFormats()
    {
        // When two keys share a value, the insertion order here can decide which key
        // ToFileTypeFromTarget returns.
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOC, DocumentFormat.Doc);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOCM, DocumentFormat.Docm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOCX, DocumentFormat.Docx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOT, DocumentFormat.Dot);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOTM, DocumentFormat.Dotm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.DOTX, DocumentFormat.Dotx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.RTF, DocumentFormat.Rtf);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ODT, DocumentFormat.Odt);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.OTT, DocumentFormat.Ott);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.HTML, DocumentFormat.Html);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.MHT, DocumentFormat.Mht);
        // MHTML has no target format of its own and shares Mht with MHT above.
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.MHTML, DocumentFormat.Mht);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PS, DocumentFormat.Ps);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.TXT, DocumentFormat.Txt);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.CSV, DocumentFormat.Csv);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.GARVIRA, DocumentFormat.Garvira);
        // ERR is mapped to plain text and shares Txt with TXT.
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ERR, DocumentFormat.Txt);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPT, DocumentFormat.Ppt);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPS, DocumentFormat.Pps);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPTX, DocumentFormat.Pptx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPSX, DocumentFormat.Ppsx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ODP, DocumentFormat.Odp);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.OTP, DocumentFormat.Otp);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPTM, DocumentFormat.Pptm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PPSM, DocumentFormat.Ppsm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLS, DocumentFormat.Xls);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLSX, DocumentFormat.Xlsx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLSM, DocumentFormat.Xlsm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLSB, DocumentFormat.Xlsb);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLTM, DocumentFormat.Xltm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLTX, DocumentFormat.Xltx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLT, DocumentFormat.Xlt);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ODS, DocumentFormat.Ods);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XLAM, DocumentFormat.Xlam);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PDF, DocumentFormat.Pdf);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.EPUB, DocumentFormat.Epub);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.XPS, DocumentFormat.Xps);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.TEX, DocumentFormat.Tex);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSD, DocumentFormat.Vsd);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSDX, DocumentFormat.Vsdx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSDM, DocumentFormat.Vsdm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSSX, DocumentFormat.Vssx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSSM, DocumentFormat.Vssm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VTX, DocumentFormat.Vtx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSTM, DocumentFormat.Vstm);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VDX, DocumentFormat.Vdx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSTX, DocumentFormat.Vstx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.VSX, DocumentFormat.Vsx);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ONE, DocumentFormat.One);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.BMP, DocumentFormat.Bmp);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.PNG, DocumentFormat.Png);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.GIF, DocumentFormat.Gif);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.TIF, DocumentFormat.Tif);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.TIFF, DocumentFormat.Tiff);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.JPG, DocumentFormat.Jpg);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.JPEG, DocumentFormat.Jpeg);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.SVG, DocumentFormat.Svg);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.SVGZ, DocumentFormat.Svgz);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.EMF, DocumentFormat.Emf);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.EMZ, DocumentFormat.Emz);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.ZIP, DocumentFormat.Zip);
        // The target enum names this member Gz, unlike the Gzip member of DocumentFormat2.
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.GZ, DocumentFormat.Gz);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.SevenZ, DocumentFormat.SevenZ);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.TAR, DocumentFormat.Tar);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.RAR, DocumentFormat.Rar);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.BZ2, DocumentFormat.Bz2);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.WAV, DocumentFormat.Wav);
        FileTypeMapping.TargetFormats.Add(GalnoRas.Merger.Domain.FileType.MP3, DocumentFormat.Mp3);
    }

    public static GalnoRas.Merger.Domain.FileType ToFileTypeFromTarget(DocumentFormat format)
    {
        System.Collections.Generic.KeyValuePair<GalnoRas.Merger.Domain.FileType, DocumentFormat> next;
        // Returns the first key whose value equals format. For Mht, either MHT or MHTML qualifies,
        // and for Txt, either TXT or ERR. The key returned is whichever the dictionary enumerates
        // first, not something fixed by the format alone.
        foreach (System.Collections.Generic.KeyValuePair<GalnoRas.Merger.Domain.FileType, DocumentFormat> next1 in FileTypeMapping.TargetFormats)
        {
            next = next1;
            if (next.Value != format)
            {
                continue;
            }
            GalnoRas.Merger.Domain.FileType key = next.Key;
            return key;
        }
        // Thrown when no key maps to format. This is an ArgumentException, unlike ToTargetFormat,
        // which throws FileTypeNotSupportedException.
        throw new System.ArgumentException(string.Format("Can't find key associated with {0}.", format));
    }

    public static DocumentFormat ToTargetFormat(GalnoRas.Merger.Domain.FileType fileType)
    {
        // Checking ContainsKey first means an unmapped type raises FileTypeNotSupportedException
        // with the type in the message, instead of the indexer's KeyNotFoundException.
        if (!FileTypeMapping.TargetFormats.ContainsKey(fileType))
        {
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Can't detect fileformat for '{0}' filetype", fileType));
        }
        // Only the static constructor changes TargetFormats, so the key confirmed above is still
        // present here.
        return FileTypeMapping.TargetFormats[fileType];
    }
}
