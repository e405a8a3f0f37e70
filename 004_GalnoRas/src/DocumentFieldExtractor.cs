/*
 * Maps file extensions to a document format and hands each document to a DocumentParserAdapter for
 * indexing. One static table, keyed by lowercase extension with its leading dot, drives both the
 * Extensions list and the format lookup. CreateField lowercases the document's extension, resolves
 * the format and builds the adapter with the index, options and temp directory. Both GetFields
 * overloads throw NotSupportedException, so fields come only through the adapter that CreateField
 * returns.
 */
using GalnoRas.Parser.Options;
using GalnoRas.Search.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal sealed class DocumentFieldExtractor : IFieldIndexer, IFieldExtractor
{
    #region ++ Static Fields ++

    /// <summary>
    /// Keys are compared with the default case-sensitive string comparer, so entries must stay
    /// lowercase and include the dot; callers lowercase before lookup.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<string, FileFormat> extensionToTypeMap = new Dictionary<string, FileFormat>()
    {
        { ".xls", FileFormat.Spreadsheet },
        { ".xlt", FileFormat.Spreadsheet },
        { ".xlsx", FileFormat.Spreadsheet },
        { ".xlsm", FileFormat.Spreadsheet },
        { ".xltx", FileFormat.Spreadsheet },
        { ".xltm", FileFormat.Spreadsheet },
        { ".xlsb", FileFormat.Spreadsheet },
        { ".xla", FileFormat.Spreadsheet },
        { ".xlam", FileFormat.Spreadsheet },
        { ".ods", FileFormat.Spreadsheet },
        { ".ots", FileFormat.Spreadsheet },
        { ".garvira", FileFormat.Spreadsheet },
        { ".csv", FileFormat.Spreadsheet },

        { ".doc", FileFormat.WordProcessing },
        { ".docx", FileFormat.WordProcessing },
        { ".docm", FileFormat.WordProcessing },
        { ".dot", FileFormat.WordProcessing },
        { ".dotx", FileFormat.WordProcessing },
        { ".dotm", FileFormat.WordProcessing },
        { ".odt", FileFormat.WordProcessing },
        { ".ott", FileFormat.WordProcessing },
        { ".rtf", FileFormat.WordProcessing },

        { ".ppt", FileFormat.Presentation },
        { ".pptx", FileFormat.Presentation },
        { ".pptm", FileFormat.Presentation },
        { ".pps", FileFormat.Presentation },
        { ".ppsx", FileFormat.Presentation },
        { ".ppsm", FileFormat.Presentation },
        { ".pot", FileFormat.Presentation },
        { ".potx", FileFormat.Presentation },
        { ".potm", FileFormat.Presentation },
        { ".odp", FileFormat.Presentation },

        { ".pdf", FileFormat.Pdf },

        { ".pst", FileFormat.Email },
        { ".ost", FileFormat.Email },
        { ".msg", FileFormat.Email },
        { ".eml", FileFormat.Email },
        { ".emlx", FileFormat.Email },

        { ".zip", FileFormat.Archive },

        { ".epub", FileFormat.Ebook },
        { ".fb2", FileFormat.Ebook },
        { ".chm", FileFormat.Ebook },

        { ".one", FileFormat.Note },

        { ".html", FileFormat.Markup },
        { ".htm", FileFormat.Markup },
        { ".xhtml", FileFormat.Markup },
        { ".mhtml", FileFormat.Markup },
        { ".mht", FileFormat.Markup },
        { ".xml", FileFormat.Markup }
    };

    /// <summary>
    /// Sized from the map's Count, which works only because static field initializers run in
    /// textual order; declaring this above the map would read a null map.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly string[] supportedExtensions = new string[extensionToTypeMap.Count];

    static DocumentFieldExtractor()
    {
        // Fills the array once with the map's keys, so Extensions lists every key of the table.
        extensionToTypeMap.Keys.CopyTo(supportedExtensions, 0);
    }

    #endregion


    #region ++ Static Methods ++

    public static FileFormat GetFileFormat(string extension)
    {
        // An extension absent from the table, including one that differs only in casing, yields
        // FileFormat.Unknown instead of throwing.
        if (extensionToTypeMap.ContainsKey(extension))
        {
            return extensionToTypeMap[extension];
        }
        return FileFormat.Unknown;
    }

    #endregion


    #region ++ IFieldExtractor Members ++

    public string[] Extensions
    {
        get { return supportedExtensions; }
    }

    public DocumentField[] GetFields(string fileFullName)
    {
        throw new NotSupportedException();
    }

    public DocumentField[] GetFields(Stream stream)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// An unmatched extension such as ".txt" still gets an adapter, with documentType set to
    /// FileFormat.Unknown; ".PDF" is lowered to ".pdf" and maps to Pdf.
    /// </summary>
    public IDocumentHandle CreateField(ISearchIndex index, SearchIndexOptions options, Document document, string tempDirectoryPath)
    {
        // determine document type
        FileFormat documentType = DocumentFieldExtractor.GetFileFormat(document.Extension.ToLowerInvariant());
        // create parser adapter object
        return new DocumentParserAdapter(index, options, document, documentType, tempDirectoryPath);
    }

    #endregion
}
