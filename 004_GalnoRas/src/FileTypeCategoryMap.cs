/*
 * Maps each registered document format to an integer category and answers lookups both ways:
 * format or extension to category, and category to all of its formats. The data is one static
 * dictionary filled once by the static constructor, so every instance reads the same table and no
 * instance method changes it. Numbers follow the section headings below, with 14 for Csv and
 * Garvira, 99 for Pfx and 13 for media; 12 is not used. Extension lookups first turn the extension
 * into a format through FileFormatRegistry, then read the same dictionary.
 */
using System.Collections.Generic;

internal sealed class FileTypeCategoryMap
{
    /// <summary>
    /// The key is the format and the value is its category number; keys are unique, so a format
    /// belongs to exactly one category.
    /// </summary>
    private static readonly Dictionary<DocumentFormat2, int> categories;

    /// <summary>
    /// Runs before the class is first used. If RegisterCategories throws, the type fails to
    /// initialise and every later use of FileTypeCategoryMap throws TypeInitializationException.
    /// </summary>
    static FileTypeCategoryMap()
    {
        categories = new Dictionary<DocumentFormat2, int>();
        RegisterCategories();
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated key, so registering a format twice
    /// breaks the static constructor. Add each new format once, using the number of the group it
    /// belongs to.
    /// </summary>
    private static void RegisterCategories()
    {
        // -=- Word Processing Formats -=-
        categories.Add(DocumentFormat2.Doc, 1);
        categories.Add(DocumentFormat2.Chm, 1);
        categories.Add(DocumentFormat2.Docm, 1);
        categories.Add(DocumentFormat2.Docx, 1);
        categories.Add(DocumentFormat2.Dot, 1);
        categories.Add(DocumentFormat2.Dotm, 1);
        categories.Add(DocumentFormat2.Dotx, 1);
        categories.Add(DocumentFormat2.Rtf, 1);
        categories.Add(DocumentFormat2.Txt, 1);
        categories.Add(DocumentFormat2.Odt, 1);
        categories.Add(DocumentFormat2.Ott, 1);
        categories.Add(DocumentFormat2.Htm, 1);
        categories.Add(DocumentFormat2.Html, 1);
        categories.Add(DocumentFormat2.Mobi, 1);

        // The formats from Cs to Yaml also use category 1, so GetFileTypesInCategory(1) returns
        // them together with Doc through Mobi.
        categories.Add(DocumentFormat2.Cs, 1);
        categories.Add(DocumentFormat2.Vb, 1);
        categories.Add(DocumentFormat2.Asm, 1);
        categories.Add(DocumentFormat2.As, 1);
        categories.Add(DocumentFormat2.As3, 1);
        categories.Add(DocumentFormat2.Bat, 1);
        categories.Add(DocumentFormat2.C, 1);
        categories.Add(DocumentFormat2.Cc, 1);
        categories.Add(DocumentFormat2.Cmake, 1);
        categories.Add(DocumentFormat2.Cpp, 1);
        categories.Add(DocumentFormat2.Css, 1);
        categories.Add(DocumentFormat2.Cxx, 1);
        categories.Add(DocumentFormat2.Diff, 1);
        categories.Add(DocumentFormat2.Erb, 1);
        categories.Add(DocumentFormat2.Groovy, 1);
        categories.Add(DocumentFormat2.H, 1);
        categories.Add(DocumentFormat2.Haml, 1);
        categories.Add(DocumentFormat2.Hh, 1);
        categories.Add(DocumentFormat2.Java, 1);
        categories.Add(DocumentFormat2.Js, 1);
        categories.Add(DocumentFormat2.Json, 1);
        categories.Add(DocumentFormat2.Less, 1);
        categories.Add(DocumentFormat2.Log, 1);
        categories.Add(DocumentFormat2.M, 1);
        categories.Add(DocumentFormat2.Md, 1);
        categories.Add(DocumentFormat2.Make, 1);
        categories.Add(DocumentFormat2.Ml, 1);
        categories.Add(DocumentFormat2.Mm, 1);
        categories.Add(DocumentFormat2.Php, 1);
        categories.Add(DocumentFormat2.Pl, 1);
        categories.Add(DocumentFormat2.Properties, 1);
        categories.Add(DocumentFormat2.Py, 1);
        categories.Add(DocumentFormat2.Rb, 1);
        categories.Add(DocumentFormat2.Rst, 1);
        categories.Add(DocumentFormat2.Sass, 1);
        categories.Add(DocumentFormat2.Scala, 1);
        categories.Add(DocumentFormat2.Scm, 1);
        categories.Add(DocumentFormat2.Script, 1);
        categories.Add(DocumentFormat2.PowerShellScript, 1);
        categories.Add(DocumentFormat2.PowerShellScriptModule, 1);
        categories.Add(DocumentFormat2.Sh, 1);
        categories.Add(DocumentFormat2.Sml, 1);
        categories.Add(DocumentFormat2.Sql, 1);
        categories.Add(DocumentFormat2.Vim, 1);
        categories.Add(DocumentFormat2.Yaml, 1);

        // -=- Spreadsheet Formats -=-
        categories.Add(DocumentFormat2.Xls, 4);
        // Every other format in this group, Xls2003 and Numbers included, uses 4.
        categories.Add(DocumentFormat2.Xlsx, 4);
        categories.Add(DocumentFormat2.Xlsm, 4);
        categories.Add(DocumentFormat2.Xlsb, 4);
        // Csv and Garvira use 14, not the spreadsheet number 4, so a lookup for 4 does not return
        // them.
        categories.Add(DocumentFormat2.Csv, 14);
        categories.Add(DocumentFormat2.Xls2003, 4);
        categories.Add(DocumentFormat2.Ods, 4);
        categories.Add(DocumentFormat2.Ots, 4);
        categories.Add(DocumentFormat2.Xltx, 4);
        categories.Add(DocumentFormat2.Xltm, 4);
        categories.Add(DocumentFormat2.Xlt, 4);
        categories.Add(DocumentFormat2.Garvira, 14);
        categories.Add(DocumentFormat2.Xlam, 4);
        categories.Add(DocumentFormat2.Fods, 4);
        categories.Add(DocumentFormat2.Sxc, 4);
        categories.Add(DocumentFormat2.Numbers, 4);

        // -=- Presentation Formats -=-
        categories.Add(DocumentFormat2.Ppt, 3);
        // Presentation formats use 3, and no format outside this group has that number.
        categories.Add(DocumentFormat2.Pps, 3);
        categories.Add(DocumentFormat2.Pptx, 3);
        categories.Add(DocumentFormat2.Ppsx, 3);
        categories.Add(DocumentFormat2.Odp, 3);
        categories.Add(DocumentFormat2.Fodp, 3);
        categories.Add(DocumentFormat2.Otp, 3);
        categories.Add(DocumentFormat2.Pot, 3);
        categories.Add(DocumentFormat2.Potx, 3);
        categories.Add(DocumentFormat2.Potm, 3);
        categories.Add(DocumentFormat2.Pptm, 3);
        categories.Add(DocumentFormat2.Ppsm, 3);

        // -=- Portable Document Formats -=-
        categories.Add(DocumentFormat2.Pdf, 2);
        // Epub, Tex, Xml, Ps and Pcl share category 2 with Pdf, so a lookup for 2 returns all six.
        categories.Add(DocumentFormat2.Epub, 2);
        categories.Add(DocumentFormat2.Tex, 2);
        categories.Add(DocumentFormat2.Xml, 2);
        categories.Add(DocumentFormat2.Ps, 2);
        categories.Add(DocumentFormat2.Pcl, 2);


        // -=- Image Formats -=-
        categories.Add(DocumentFormat2.Xps, 5);
        // Xps and Oxps are filed under the image category 5, not with Pdf under 2.
        categories.Add(DocumentFormat2.Oxps, 5);
        categories.Add(DocumentFormat2.Tiff, 5);
        categories.Add(DocumentFormat2.Tif, 5);
        categories.Add(DocumentFormat2.Jpeg, 5);
        categories.Add(DocumentFormat2.Jpg, 5);
        categories.Add(DocumentFormat2.Png, 5);
        categories.Add(DocumentFormat2.Apng, 5);
        categories.Add(DocumentFormat2.Gif, 5);
        categories.Add(DocumentFormat2.Tga, 5);
        categories.Add(DocumentFormat2.Bmp, 5);
        categories.Add(DocumentFormat2.Ico, 5);
        categories.Add(DocumentFormat2.Ai, 5);
        categories.Add(DocumentFormat2.Psd, 5);
        categories.Add(DocumentFormat2.Psb, 5);
        categories.Add(DocumentFormat2.Djvu, 5);
        categories.Add(DocumentFormat2.Wmf, 5);
        categories.Add(DocumentFormat2.Wmz, 5);
        categories.Add(DocumentFormat2.Emf, 5);
        categories.Add(DocumentFormat2.Emz, 5);
        categories.Add(DocumentFormat2.Dcm, 5);
        categories.Add(DocumentFormat2.Webp, 5);
        categories.Add(DocumentFormat2.Dng, 5);
        categories.Add(DocumentFormat2.Svg, 5);
        categories.Add(DocumentFormat2.Svgz, 5);
        categories.Add(DocumentFormat2.Jp2, 5);
        categories.Add(DocumentFormat2.Odg, 5);
        categories.Add(DocumentFormat2.Fodg, 5);
        categories.Add(DocumentFormat2.J2c, 5);
        categories.Add(DocumentFormat2.J2k, 5);
        categories.Add(DocumentFormat2.Jpc, 5);
        categories.Add(DocumentFormat2.Jpx, 5);
        categories.Add(DocumentFormat2.Jpf, 5);
        categories.Add(DocumentFormat2.Jpm, 5);
        categories.Add(DocumentFormat2.Eps, 5);
        categories.Add(DocumentFormat2.Cgm, 5);
        categories.Add(DocumentFormat2.Cdr, 5);
        categories.Add(DocumentFormat2.Cmx, 5);
        categories.Add(DocumentFormat2.Dib, 5);
        categories.Add(DocumentFormat2.Jls, 5);
        categories.Add(DocumentFormat2.Otg, 5);
        categories.Add(DocumentFormat2.Jfif, 5);
        categories.Add(DocumentFormat2.Heic, 5);

        // -=- Email -=-
        categories.Add(DocumentFormat2.Mbox, 6);
        // Vcf, Vcard and Mht also carry the email category 6.
        categories.Add(DocumentFormat2.Msg, 6);
        categories.Add(DocumentFormat2.Eml, 6);
        categories.Add(DocumentFormat2.Emlx, 6);
        categories.Add(DocumentFormat2.Pst, 6);
        categories.Add(DocumentFormat2.Ost, 6);
        categories.Add(DocumentFormat2.Vcf, 6);
        categories.Add(DocumentFormat2.Vcard, 6);
        categories.Add(DocumentFormat2.Mht, 6);
        categories.Add(DocumentFormat2.Nsf, 6);
        categories.Add(DocumentFormat2.Olm, 6);


        // -=- Diagram Formats -=-
        categories.Add(DocumentFormat2.Vsd, 7);
        // Diagram formats use 7, and GetFileTypesInCategory(7) returns these thirteen.
        categories.Add(DocumentFormat2.Vsdx, 7);
        categories.Add(DocumentFormat2.Vss, 7);
        categories.Add(DocumentFormat2.Vst, 7);
        categories.Add(DocumentFormat2.Vsx, 7);
        categories.Add(DocumentFormat2.Vtx, 7);
        categories.Add(DocumentFormat2.Vdw, 7);
        categories.Add(DocumentFormat2.Vdx, 7);
        categories.Add(DocumentFormat2.Vssx, 7);
        categories.Add(DocumentFormat2.Vstx, 7);
        categories.Add(DocumentFormat2.Vsdm, 7);
        categories.Add(DocumentFormat2.Vssm, 7);
        categories.Add(DocumentFormat2.Vstm, 7);

        // -=- Tasks -=-
        categories.Add(DocumentFormat2.Mpt, 8);
        // Category 8 holds four formats: Mpt, Mpp, Mpx and Xer.
        categories.Add(DocumentFormat2.Mpp, 8);
        categories.Add(DocumentFormat2.Mpx, 8);
        categories.Add(DocumentFormat2.Xer, 8);

        // -=- CAD -=-
        categories.Add(DocumentFormat2.Dxf, 9);
        // CAD formats use 9; Stl, Obj and Fbx are counted here rather than with the images under
        // 5.
        categories.Add(DocumentFormat2.Dwt, 9);
        categories.Add(DocumentFormat2.Dwg, 9);
        categories.Add(DocumentFormat2.Dgn, 9);
        categories.Add(DocumentFormat2.Dwf, 9);
        categories.Add(DocumentFormat2.Stl, 9);
        categories.Add(DocumentFormat2.Ifc, 9);
        categories.Add(DocumentFormat2.Obj, 9);
        categories.Add(DocumentFormat2.Plt, 9);
        categories.Add(DocumentFormat2.Cf2, 9);
        categories.Add(DocumentFormat2.Hpg, 9);
        categories.Add(DocumentFormat2.Hpgl, 9);
        categories.Add(DocumentFormat2.Igs, 9);
        categories.Add(DocumentFormat2.Dwfx, 9);
        categories.Add(DocumentFormat2.Fbx, 9);


        // -=- One Note -=-
        categories.Add(DocumentFormat2.One, 10);

        // -=- Compression -=-
        categories.Add(DocumentFormat2.Zip, 11);
        // Compression formats, Cpio included, use 11, and GetFileTypesInCategory(11) returns these
        // sixteen.
        categories.Add(DocumentFormat2.Tar, 11);
        categories.Add(DocumentFormat2.Bz2, 11);
        categories.Add(DocumentFormat2.Rar, 11);
        categories.Add(DocumentFormat2.Gzip, 11);
        categories.Add(DocumentFormat2.Tgz, 11);
        categories.Add(DocumentFormat2.Txz, 11);
        categories.Add(DocumentFormat2.Xzip, 11);
        categories.Add(DocumentFormat2.Lz, 11);
        categories.Add(DocumentFormat2.Cpio, 11);
        categories.Add(DocumentFormat2.Cab, 11);
        categories.Add(DocumentFormat2.Z, 11);
        categories.Add(DocumentFormat2.Lzma, 11);
        categories.Add(DocumentFormat2.Zst, 11);
        categories.Add(DocumentFormat2.Iso, 11);
        categories.Add(DocumentFormat2.Uue, 11);

        // Pfx stands alone under 99, apart from the other numbers, so only a lookup for 99 returns
        // it.
        categories.Add(DocumentFormat2.Pfx, 99);
        // -=- Media -=-
        categories.Add(DocumentFormat2.Wav, 13);
        // Wav and Mp3 use 13. The number 12 is skipped, so GetFileTypesInCategory(12) returns an
        // empty array.
        categories.Add(DocumentFormat2.Mp3, 13);
    }

    /// <summary>
    /// Resolves the extension to a format first and then applies GetCategory, so a format that is
    /// missing from this table yields -1.
    /// </summary>
    public int GetCategoryByExtension(string ext)
    {
        var type = FileFormatRegistry.GetFormatByExtension(ext);
        return GetCategory(type);
    }

    /// <summary>
    /// Checks ContainsKey before the indexer because the indexer throws KeyNotFoundException for an
    /// absent key.
    /// </summary>
    public int GetCategory(DocumentFormat2 fileType)
    {
        // -1 marks an unregistered format and cannot clash with a real category, since every
        // registered number is positive.
        if (!categories.ContainsKey(fileType)) return -1;

        return categories[fileType];
    }

    /// <summary>
    /// Scans every entry and collects the keys whose value equals typeNumber. For example, 14 gives
    /// Csv and Garvira, 10 gives only One, and an unused number gives an empty array rather than
    /// null.
    /// </summary>
    public DocumentFormat2[] GetFileTypesInCategory(int typeNumber)
    {
        var types = new List<DocumentFormat2>();
        foreach (var kv in categories)
        {
            // Results come out in Dictionary enumeration order, which the Dictionary type does not
            // define as insertion order.
            if (kv.Value != typeNumber)
                continue;
            types.Add(kv.Key);
        }

        return types.ToArray();
    }
}
