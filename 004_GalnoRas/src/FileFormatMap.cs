/*
 * Maps file names to format family names and family names to SVG icon markup, using two lookup
 * tables filled once in the static constructor and only read afterwards. GetFileIcon chains the
 * two lookups: the extension gives a family, then the family gives the icon, and the SvgDocument
 * is named after the family. Names with an unlisted extension fall into the "unknown" family,
 * which has its own icon. GetFormatIcon takes a family name directly and rejects any name not in
 * the icon table, while the archive and folder icons bypass both tables.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class FileFormatMap
{
    /// <summary>
    /// Maps file extensions to format families.
    /// </summary>
    private static readonly Dictionary<string, string> extensionFamilies;

    /// <summary>
    /// Maps format families to svg icons.
    /// </summary>
    private static readonly Dictionary<string, string> familyIcons;

    /// <summary>
    /// Both tables are filled with collection initializers, which call Add, so a duplicate key
    /// throws during type initialization and the whole class becomes unusable.
    /// </summary>
    static FileFormatMap()
    {
        // Keys are compared with the default case-sensitive comparer, so family names must be
        // passed in exactly this lowercase form.
        familyIcons = new Dictionary<string, string>()
		{
			{ "wordprocessing", ArchiveResources.IconWord() },
			{ "spreadsheet", ArchiveResources.IconSpreadSheet() },
			{ "presentation", ArchiveResources.IconPowerPoint() },
			{ "pdf", ArchiveResources.IconPdf() },
			{ "emailmessage", ArchiveResources.IconEmail() },
			{ "outlookdata", ArchiveResources.IconOutlook() },
			{ "archive", ArchiveResources.IconArchive() },
			{ "cad", ArchiveResources.IconCad() },
			{ "image", ArchiveResources.IconImage() },
			{ "contacts", ArchiveResources.IconContacts() },
			{ "ebook", ArchiveResources.IconEpub() },
			{ "mobipocket", ArchiveResources.IconMobi() },
			{ "xmlmarkup", ArchiveResources.IconXml() },
			{ "htmlmarkup", ArchiveResources.IconHtml() },
			{ "stylesheet", ArchiveResources.IconCss() },
			{ "text", ArchiveResources.IconText() },
			{ "onenote", ArchiveResources.IconOneNote() },
			{ "project", ArchiveResources.IconProject() },
			{ "visio", ArchiveResources.IconVisio() },
			{ "photoshop", ArchiveResources.IconPhotoShop() },
			{ "printer", ArchiveResources.IconPrinter() },
			{ "unknown", ArchiveResources.IconFile() }
		};

        // Keys are bare lowercase extensions without the dot, because GetFamilyForExtension
        // normalizes the file name to that form before looking it up. Each value must also be a
        // key of familyIcons, so that a file's family always has its own icon.
        extensionFamilies = new Dictionary<string, string>()
		{
			{ "doc", "wordprocessing" },
			{ "docx", "wordprocessing" },
			{ "docm", "wordprocessing" },
			{ "dot", "wordprocessing" },
			{ "dotx", "wordprocessing" },
			{ "dotm", "wordprocessing" },
			{ "rtf", "wordprocessing" },
			{ "odt", "wordprocessing" },
			{ "ott", "wordprocessing" },
			{ "xls", "spreadsheet" },
			{ "xlt", "spreadsheet" },
			{ "xlsx", "spreadsheet" },
			{ "xlsm", "spreadsheet" },
			{ "xltx", "spreadsheet" },
			{ "xltm", "spreadsheet" },
			{ "xlsb", "spreadsheet" },
			{ "xlam", "spreadsheet" },
			{ "ods", "spreadsheet" },
			{ "fods", "spreadsheet" },
			{ "sxc", "spreadsheet" },
			{ "dif", "spreadsheet" },
			{ "csv", "spreadsheet" },
			{ "garvira", "spreadsheet" },
			{ "ppt", "presentation" },
			{ "pptx", "presentation" },
			{ "pptm", "presentation" },
			{ "pps", "presentation" },
			{ "ppsx", "presentation" },
			{ "ppsm", "presentation" },
			{ "pot", "presentation" },
			{ "potx", "presentation" },
			{ "potm", "presentation" },
			{ "odp", "presentation" },
			{ "otp", "presentation" },
			{ "pdf", "pdf" },
			{ "tnef", "emailmessage" },
			{ "eml", "emailmessage" },
			{ "emlx", "emailmessage" },
			{ "msg", "emailmessage" },
			{ "ics", "emailmessage" },
			{ "mbox", "emailmessage" },
			{ "pst", "outlookdata" },
			{ "ost", "outlookdata" },
			{ "oft", "outlookdata" },
			{ "zip", "archive" },
			{ "rar", "archive" },
			{ "7z", "archive" },
			{ "iso", "archive" },
			{ "tar", "archive" },
			{ "cpio", "archive" },
			{ "zst", "archive" },
			{ "tzst", "archive" },
			{ "gzip", "archive" },
			{ "gz", "archive" },
			{ "xz", "archive" },
			{ "txz", "archive" },
			{ "dxf", "cad" },
			{ "dwg", "cad" },
			{ "dwf", "cad" },
			{ "ifc", "cad" },
			{ "stl", "cad" },
			{ "svg", "image" },
			{ "svgz", "image" },
			{ "ai", "image" },
			{ "cdr", "image" },
			{ "gbr", "image" },
			{ "jpg", "image" },
			{ "jpeg", "image" },
			{ "png", "image" },
			{ "apng", "image" },
			{ "bmp", "image" },
			{ "gif", "image" },
			{ "tif", "image" },
			{ "tiff", "image" },
			{ "tga", "image" },
			{ "pict", "image" },
			{ "ico", "image" },
			{ "wmf", "image" },
			{ "emf", "image" },
			{ "webp", "image" },
			{ "dng", "image" },
			{ "cgm", "image" },
			{ "dcm", "image" },
			{ "dicom", "image" },
			{ "jp2", "image" },
			{ "j2c", "image" },
			{ "j2k", "image" },
			{ "jpf", "image" },
			{ "jpx", "image" },
			{ "jpm", "image" },
			{ "heic", "image" },
			{ "vcf", "contacts" },
			{ "vcard", "contacts" },
			{ "epub", "ebook" },
			{ "djvu", "ebook" },
			{ "azw3", "ebook" },
			{ "fb2", "ebook" },
			{ "mobi", "mobipocket" },
			{ "xml", "xmlmarkup" },
			{ "htm", "htmlmarkup" },
			{ "html", "htmlmarkup" },
			{ "chm", "htmlmarkup" },
			{ "mht", "htmlmarkup" },
			{ "mhtml", "htmlmarkup" },
			{ "css", "stylesheet" },
			{ "txt", "text" },
			{ "tex", "text" },
			{ "one", "onenote" },
			{ "mpp", "project" },
			{ "mpt", "project" },
			{ "vsd", "visio" },
			{ "vdx", "visio" },
			{ "vss", "visio" },
			{ "vsx", "visio" },
			{ "vst", "visio" },
			{ "vtx", "visio" },
			{ "vsdx", "visio" },
			{ "vdw", "visio" },
			{ "vssx", "visio" },
			{ "vstx", "visio" },
			{ "vstm", "visio" },
			{ "vsdm", "visio" },
			{ "vssm", "visio" },
			{ "psd", "photoshop" },
			{ "xps", "printer" },
			{ "oxps", "printer" },
			{ "pcl", "printer" },
			{ "ps", "printer" },
			{ "eps", "printer" }
		};
    }

    /// <summary>
    /// Creates a specific icon.
    /// </summary>
    internal static SvgDocument GetArchiveIcon()
    {
        // Each call returns a new SvgDocument with the same fixed name and the archive family's
        // icon markup.
        return new SvgDocument("archive-icon.svg", ArchiveResources.IconArchive());
    }

    internal static SvgDocument GetFolderIcon()
    {
        return new SvgDocument("folder-icon.svg", ArchiveResources.IconFolder());
    }

    /// <summary>
    /// Gets the format family for a file name.
    /// </summary>
    internal static string GetFamilyForExtension(string fileName)
    {
        // For "Report.DOCX", Path.GetExtension gives ".DOCX", trimming gives "DOCX", and
        // lowercasing gives "docx". For "backup.tar.gz" only the last extension, "gz", is used,
        // and a name without an extension yields an empty string.
        string item = Path.GetExtension(fileName).Trim(new char[1] { '.' }).Trim().ToLowerInvariant();
        // An empty or unlisted extension does not throw; it yields "unknown", which GetFileIcon
        // can still resolve to an icon.
        if (!extensionFamilies.TryGetValue(item, out var value))
        {
            return "unknown";
        }
        return value;
    }

    /// <summary>
    /// Gets icon for a file file-list with the known format family.
    /// </summary>
    internal static SvgDocument GetFormatIcon(string formatFamily)
    {
        // Unlike GetFileIcon, this method has no fallback, so callers must pass one of the family
        // keys, for example "pdf", not "PDF".
        if (!familyIcons.TryGetValue(formatFamily, out var value))
        {
            throw new ArgumentException(string.Format("Specified format family name '{0}' is unknown", formatFamily), "formatFamily");
        }

        return new SvgDocument(formatFamily + ".svg", value);
    }

    /// <summary>
    /// Gets icon for a file.
    /// </summary>
    internal static SvgDocument GetFileIcon(string fileName)
    {
        string family = GetFamilyForExtension(fileName);
        // With the current tables every family has an icon, so this fallback to the "unknown" icon
        // matters only if the two tables diverge.
        if (!familyIcons.TryGetValue(family, out var value))
        {
            familyIcons.TryGetValue("unknown", out value);
        }

        // The document name comes from the family, not the file, so "a.docx" and "b.rtf" both
        // yield "wordprocessing.svg".
        return new SvgDocument(family + ".svg", value);
    }
}
