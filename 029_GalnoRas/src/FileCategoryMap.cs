/*
 * Maps each FileFormat2 value to a small integer category and answers lookups in both directions.
 * The map is one static dictionary filled once by the static constructor through Init, so every
 * instance shares it and the instance constructor holds no state. GetCategoryByName first resolves
 * a path to a format through FileFormatLookup.FindFormat and then defers to GetCategory, which
 * returns the mapped number or -1 for an unmapped format. GetTypesInCategory goes the other way by
 * scanning all entries and collecting the formats whose number matches.
 */
using System.Collections.Generic;

/// <summary>
/// Mapping file type to category.
/// </summary>
internal sealed class FileCategoryMap
{
    /// <summary>
    /// Dictionary of files to mapping type.
    /// </summary>
    private static readonly Dictionary<FileFormat2, int> FileToMappingType;

    /// <summary>
    /// Initializes the <see cref="FileCategoryMap"/> class.
    /// </summary>
    static FileCategoryMap()
    {
        // The dictionary is created before Init runs because Init adds straight into this field
        // and would hit a null reference otherwise.
        FileToMappingType = new Dictionary<FileFormat2, int>();

        // Init uses Dictionary.Add, which throws on a repeated key, so a format listed twice would
        // make this static constructor fail and every later use of the class would throw
        // TypeInitializationException.
        Init();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileCategoryMap"/> class.
    /// </summary>
    public FileCategoryMap()
    {
        
    }

    /// <summary>
    /// Initializes dictionary.
    /// </summary>
    private static void Init()
    {
        // Values run from 1 to 13 with no gaps, and the order in which the groups are added has no
        // effect on lookups. Value 1 holds word-processing formats such as Doc, Docx, Rtf, Odt and
        // Html, together with plain text, Markdown, ebook and source-code extensions such as Cs,
        // Py, Sql and Yaml.
        FileToMappingType.Add(FileFormat2.Doc, 1);
        FileToMappingType.Add(FileFormat2.Chm, 1);
        FileToMappingType.Add(FileFormat2.Docm, 1);
        FileToMappingType.Add(FileFormat2.Docx, 1);
        FileToMappingType.Add(FileFormat2.Dot, 1);
        FileToMappingType.Add(FileFormat2.Dotm, 1);
        FileToMappingType.Add(FileFormat2.Dotx, 1);
        FileToMappingType.Add(FileFormat2.Rtf, 1);
        FileToMappingType.Add(FileFormat2.Txt, 1);
        FileToMappingType.Add(FileFormat2.Odt, 1);
        FileToMappingType.Add(FileFormat2.Ott, 1);
        FileToMappingType.Add(FileFormat2.Htm, 1);
        FileToMappingType.Add(FileFormat2.Html, 1);
        FileToMappingType.Add(FileFormat2.Mobi, 1);
        FileToMappingType.Add(FileFormat2.Azw3, 1);
        // Source files share a group with documents, so GetCategory(FileFormat2.Cs) and
        // GetCategory(FileFormat2.Docx) both return 1.
        FileToMappingType.Add(FileFormat2.Cs, 1);
        FileToMappingType.Add(FileFormat2.Vb, 1);
        FileToMappingType.Add(FileFormat2.Asm, 1);
        FileToMappingType.Add(FileFormat2.As, 1);
        FileToMappingType.Add(FileFormat2.As3, 1);
        FileToMappingType.Add(FileFormat2.Bat, 1);
        FileToMappingType.Add(FileFormat2.C, 1);
        FileToMappingType.Add(FileFormat2.Cc, 1);
        FileToMappingType.Add(FileFormat2.Cmake, 1);
        FileToMappingType.Add(FileFormat2.Cpp, 1);
        FileToMappingType.Add(FileFormat2.Css, 1);
        FileToMappingType.Add(FileFormat2.Cxx, 1);
        FileToMappingType.Add(FileFormat2.Diff, 1);
        FileToMappingType.Add(FileFormat2.Erb, 1);
        FileToMappingType.Add(FileFormat2.Groovy, 1);
        FileToMappingType.Add(FileFormat2.H, 1);
        FileToMappingType.Add(FileFormat2.Haml, 1);
        FileToMappingType.Add(FileFormat2.Hh, 1);
        FileToMappingType.Add(FileFormat2.Java, 1);
        FileToMappingType.Add(FileFormat2.Js, 1);
        FileToMappingType.Add(FileFormat2.Json, 1);
        FileToMappingType.Add(FileFormat2.Less, 1);
        FileToMappingType.Add(FileFormat2.Log, 1);
        FileToMappingType.Add(FileFormat2.M, 1);
        FileToMappingType.Add(FileFormat2.Md, 1);
        FileToMappingType.Add(FileFormat2.Make, 1);
        FileToMappingType.Add(FileFormat2.Ml, 1);
        FileToMappingType.Add(FileFormat2.Mm, 1);
        FileToMappingType.Add(FileFormat2.Php, 1);
        FileToMappingType.Add(FileFormat2.Pl, 1);
        FileToMappingType.Add(FileFormat2.Properties, 1);
        FileToMappingType.Add(FileFormat2.Py, 1);
        FileToMappingType.Add(FileFormat2.Rb, 1);
        FileToMappingType.Add(FileFormat2.Rst, 1);
        FileToMappingType.Add(FileFormat2.Sass, 1);
        FileToMappingType.Add(FileFormat2.Scala, 1);
        FileToMappingType.Add(FileFormat2.Scm, 1);
        FileToMappingType.Add(FileFormat2.Script, 1);
        FileToMappingType.Add(FileFormat2.PowerShellScript, 1);
        FileToMappingType.Add(FileFormat2.PowerShellScriptModule, 1);
        FileToMappingType.Add(FileFormat2.Sh, 1);
        FileToMappingType.Add(FileFormat2.Sml, 1);
        FileToMappingType.Add(FileFormat2.Sql, 1);
        FileToMappingType.Add(FileFormat2.Vim, 1);
        FileToMappingType.Add(FileFormat2.Yaml, 1);
        // Value 4 covers Xls through Numbers, including the delimited text formats Csv and Garvira.
        FileToMappingType.Add(FileFormat2.Xls, 4);
        FileToMappingType.Add(FileFormat2.Xlsx, 4);
        FileToMappingType.Add(FileFormat2.Xlsm, 4);
        FileToMappingType.Add(FileFormat2.Xlsb, 4);
        // Because Csv has value 4, GetTypesInCategory(4) returns it with the workbook formats and
        // not with the text formats of value 1.
        FileToMappingType.Add(FileFormat2.Csv, 4);
        FileToMappingType.Add(FileFormat2.Xls2003, 4);
        FileToMappingType.Add(FileFormat2.Ods, 4);
        FileToMappingType.Add(FileFormat2.Ots, 4);
        FileToMappingType.Add(FileFormat2.Xltx, 4);
        FileToMappingType.Add(FileFormat2.Xltm, 4);
        FileToMappingType.Add(FileFormat2.Xlt, 4);
        FileToMappingType.Add(FileFormat2.Garvira, 4);
        FileToMappingType.Add(FileFormat2.Xlam, 4);
        FileToMappingType.Add(FileFormat2.Fods, 4);
        FileToMappingType.Add(FileFormat2.Sxc, 4);
        FileToMappingType.Add(FileFormat2.Numbers, 4);
        // Value 3 groups presentation and slide-show formats, including template and macro-enabled
        // variants such as Pot, Potx, Potm, Pptm and Ppsm.
        FileToMappingType.Add(FileFormat2.Ppt, 3);
        FileToMappingType.Add(FileFormat2.Pps, 3);
        FileToMappingType.Add(FileFormat2.Pptx, 3);
        FileToMappingType.Add(FileFormat2.Ppsx, 3);
        FileToMappingType.Add(FileFormat2.Odp, 3);
        FileToMappingType.Add(FileFormat2.Fodp, 3);
        FileToMappingType.Add(FileFormat2.Otp, 3);
        FileToMappingType.Add(FileFormat2.Pot, 3);
        FileToMappingType.Add(FileFormat2.Potx, 3);
        FileToMappingType.Add(FileFormat2.Potm, 3);
        FileToMappingType.Add(FileFormat2.Pptm, 3);
        FileToMappingType.Add(FileFormat2.Ppsm, 3);
        // Value 2 collects page-description and markup formats such as Pdf, Epub, Ps, Pcl, Tex and
        // Xml; Xml sits here, while Html is in value 1.
        FileToMappingType.Add(FileFormat2.Pdf, 2);
        FileToMappingType.Add(FileFormat2.Epub, 2);
        FileToMappingType.Add(FileFormat2.Tex, 2);
        FileToMappingType.Add(FileFormat2.Xml, 2);
        FileToMappingType.Add(FileFormat2.Ps, 2);
        FileToMappingType.Add(FileFormat2.Pcl, 2);
        FileToMappingType.Add(FileFormat2.Ofd, 2);
        // Value 5 puts Xps and Oxps with raster and vector image formats, the JPEG 2000 variants
        // and drawing formats such as Psd, Odg and Cdr. As a result, GetCategory(FileFormat2.Xps)
        // returns 5, not the 2 that Pdf gets.
        FileToMappingType.Add(FileFormat2.Xps, 5);
        FileToMappingType.Add(FileFormat2.Oxps, 5);
        FileToMappingType.Add(FileFormat2.Tiff, 5);
        FileToMappingType.Add(FileFormat2.Tif, 5);
        FileToMappingType.Add(FileFormat2.Jpeg, 5);
        FileToMappingType.Add(FileFormat2.Jpg, 5);
        FileToMappingType.Add(FileFormat2.Png, 5);
        FileToMappingType.Add(FileFormat2.Apng, 5);
        FileToMappingType.Add(FileFormat2.Gif, 5);
        FileToMappingType.Add(FileFormat2.Tga, 5);
        FileToMappingType.Add(FileFormat2.Bmp, 5);
        FileToMappingType.Add(FileFormat2.Ico, 5);
        FileToMappingType.Add(FileFormat2.Ai, 5);
        FileToMappingType.Add(FileFormat2.Psd, 5);
        FileToMappingType.Add(FileFormat2.Psb, 5);
        FileToMappingType.Add(FileFormat2.Djvu, 5);
        FileToMappingType.Add(FileFormat2.Wmf, 5);
        FileToMappingType.Add(FileFormat2.Wmz, 5);
        FileToMappingType.Add(FileFormat2.Emf, 5);
        FileToMappingType.Add(FileFormat2.Emz, 5);
        FileToMappingType.Add(FileFormat2.Dcm, 5);
        FileToMappingType.Add(FileFormat2.Webp, 5);
        FileToMappingType.Add(FileFormat2.Dng, 5);
        FileToMappingType.Add(FileFormat2.Svg, 5);
        FileToMappingType.Add(FileFormat2.Svgz, 5);
        FileToMappingType.Add(FileFormat2.Jp2, 5);
        FileToMappingType.Add(FileFormat2.Odg, 5);
        FileToMappingType.Add(FileFormat2.Fodg, 5);
        FileToMappingType.Add(FileFormat2.J2c, 5);
        FileToMappingType.Add(FileFormat2.J2k, 5);
        FileToMappingType.Add(FileFormat2.Jpc, 5);
        FileToMappingType.Add(FileFormat2.Jpx, 5);
        FileToMappingType.Add(FileFormat2.Jpf, 5);
        FileToMappingType.Add(FileFormat2.Jpm, 5);
        FileToMappingType.Add(FileFormat2.Eps, 5);
        FileToMappingType.Add(FileFormat2.Cgm, 5);
        FileToMappingType.Add(FileFormat2.Cdr, 5);
        FileToMappingType.Add(FileFormat2.Cmx, 5);
        FileToMappingType.Add(FileFormat2.Dib, 5);
        FileToMappingType.Add(FileFormat2.Jls, 5);
        FileToMappingType.Add(FileFormat2.Otg, 5);
        FileToMappingType.Add(FileFormat2.Jfif, 5);
        FileToMappingType.Add(FileFormat2.Heic, 5);
        FileToMappingType.Add(FileFormat2.Avif, 5);
        // Value 6 holds mail, mailbox and contact formats such as Msg, Eml, Pst, Ost and Vcf,
        // along with Mht.
        FileToMappingType.Add(FileFormat2.Mbox, 6);
        FileToMappingType.Add(FileFormat2.Msg, 6);
        FileToMappingType.Add(FileFormat2.Eml, 6);
        FileToMappingType.Add(FileFormat2.Emlx, 6);
        FileToMappingType.Add(FileFormat2.Pst, 6);
        FileToMappingType.Add(FileFormat2.Ost, 6);
        FileToMappingType.Add(FileFormat2.Vcf, 6);
        FileToMappingType.Add(FileFormat2.Vcard, 6);
        FileToMappingType.Add(FileFormat2.Mht, 6);
        FileToMappingType.Add(FileFormat2.Nsf, 6);
        FileToMappingType.Add(FileFormat2.Olm, 6);
        // Value 7 holds the Vsd family of drawing, stencil and template formats in binary, XML and
        // macro-enabled forms.
        FileToMappingType.Add(FileFormat2.Vsd, 7);
        FileToMappingType.Add(FileFormat2.Vsdx, 7);
        FileToMappingType.Add(FileFormat2.Vss, 7);
        FileToMappingType.Add(FileFormat2.Vst, 7);
        FileToMappingType.Add(FileFormat2.Vsx, 7);
        FileToMappingType.Add(FileFormat2.Vtx, 7);
        FileToMappingType.Add(FileFormat2.Vdw, 7);
        FileToMappingType.Add(FileFormat2.Vdx, 7);
        FileToMappingType.Add(FileFormat2.Vssx, 7);
        FileToMappingType.Add(FileFormat2.Vstx, 7);
        FileToMappingType.Add(FileFormat2.Vsdm, 7);
        FileToMappingType.Add(FileFormat2.Vssm, 7);
        FileToMappingType.Add(FileFormat2.Vstm, 7);
        // Value 8 holds the four project-schedule formats Mpt, Mpp, Mpx and Xer.
        FileToMappingType.Add(FileFormat2.Mpt, 8);
        FileToMappingType.Add(FileFormat2.Mpp, 8);
        FileToMappingType.Add(FileFormat2.Mpx, 8);
        FileToMappingType.Add(FileFormat2.Xer, 8);
        // Value 9 holds CAD, plotter and mesh formats such as Dwg, Dxf, Dgn, Stl, Ifc, Obj and the
        // Hpgl plot files. Fbx is not here; it has value 12 on its own.
        FileToMappingType.Add(FileFormat2.Dxf, 9);
        FileToMappingType.Add(FileFormat2.Dwt, 9);
        FileToMappingType.Add(FileFormat2.Dwg, 9);
        FileToMappingType.Add(FileFormat2.Dgn, 9);
        FileToMappingType.Add(FileFormat2.Dwf, 9);
        FileToMappingType.Add(FileFormat2.Stl, 9);
        FileToMappingType.Add(FileFormat2.Ifc, 9);
        FileToMappingType.Add(FileFormat2.Obj, 9);
        FileToMappingType.Add(FileFormat2.Plt, 9);
        FileToMappingType.Add(FileFormat2.Cf2, 9);
        FileToMappingType.Add(FileFormat2.Hpg, 9);
        FileToMappingType.Add(FileFormat2.Hpgl, 9);
        FileToMappingType.Add(FileFormat2.Igs, 9);
        FileToMappingType.Add(FileFormat2.Dwfx, 9);
        // One is the only format with value 10, so GetTypesInCategory(10) returns a one-element
        // array.
        FileToMappingType.Add(FileFormat2.One, 10);
        // Value 11 holds archive and compression formats, including combined forms such as Tgz,
        // Txz and TarZst and disk images such as Iso and Wim.
        FileToMappingType.Add(FileFormat2.Zip, 11);
        FileToMappingType.Add(FileFormat2.Tar, 11);
        FileToMappingType.Add(FileFormat2.Bz2, 11);
        FileToMappingType.Add(FileFormat2.Rar, 11);
        FileToMappingType.Add(FileFormat2.Gzip, 11);
        FileToMappingType.Add(FileFormat2.SevenZip, 11);
        FileToMappingType.Add(FileFormat2.SevenZ, 11);
        FileToMappingType.Add(FileFormat2.Tgz, 11);
        FileToMappingType.Add(FileFormat2.Xz, 11);
        FileToMappingType.Add(FileFormat2.Txz, 11);
        FileToMappingType.Add(FileFormat2.Xzip, 11);
        FileToMappingType.Add(FileFormat2.Z, 11);
        FileToMappingType.Add(FileFormat2.Cpio, 11);
        FileToMappingType.Add(FileFormat2.Zst, 11);
        FileToMappingType.Add(FileFormat2.Tzst, 11);
        FileToMappingType.Add(FileFormat2.TarZst, 11);
        FileToMappingType.Add(FileFormat2.Iso, 11);
        FileToMappingType.Add(FileFormat2.Lz, 11);
        FileToMappingType.Add(FileFormat2.Lzma, 11);
        FileToMappingType.Add(FileFormat2.Lha, 11);
        FileToMappingType.Add(FileFormat2.Lz4, 11);
        FileToMappingType.Add(FileFormat2.Cab, 11);
        FileToMappingType.Add(FileFormat2.Wim, 11);
        FileToMappingType.Add(FileFormat2.Uue, 11);
        // Fbx alone has value 12, and Wav and Mp3 are the only two formats with value 13.
        FileToMappingType.Add(FileFormat2.Fbx, 12);
        FileToMappingType.Add(FileFormat2.Wav, 13);
        FileToMappingType.Add(FileFormat2.Mp3, 13);
    }

    /// <summary>
    /// Gets the mapping type.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns>
    /// Mapping type.
    /// </returns>
    public int GetCategoryByName(string filePath)
    {
        // Whatever format FindFormat reports is passed on unchanged. If that format is not a key
        // in the map, the result is -1, the same as for any other unmapped format.
        var fileType = FileFormatLookup.FindFormat(filePath);
        return GetCategory(fileType);
    }

    /// <summary>
    /// Gets the mapping type.
    /// </summary>
    /// <param name="fileType">Type of the file.</param>
    /// <returns>
    /// Mapping type.
    /// </returns>
    public int GetCategory(FileFormat2 fileType)
    {
        // Formats not listed in Init return -1, which no group uses, so callers can test for a
        // negative result instead of catching KeyNotFoundException from the indexer.
        if (!FileToMappingType.ContainsKey(fileType))
        {
            return -1;
        }
        
        return FileToMappingType[fileType];
    }

    /// <summary>
    /// Gets the files of mapping type.
    /// </summary>
    /// <param name="mappingType">Type of the mapping.</param>
    /// <returns>
    /// Array of files for mapping type.
    /// </returns>
    public FileFormat2[] GetTypesInCategory(int mappingType)
    {
        // The dictionary is keyed by format, so finding all formats of one category takes a full
        // scan of every entry. For example, GetTypesInCategory(8) returns the four formats Mpt,
        // Mpp, Mpx and Xer.
        var files = new List<FileFormat2>();
        foreach (var kvp in FileToMappingType)
        {
            if (kvp.Value == mappingType)
            {
                files.Add(kvp.Key);
            }
        }

        // A number with no formats, such as -1, 0 or 14, gives an empty array, not null. The array
        // order follows the dictionary's enumeration and should not be relied on.
        return files.ToArray();
    }
}
