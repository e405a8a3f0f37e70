/*
 * Maps spreadsheet streams and names to the parser's file types. The constructor fills three
 * tables: the inherited MIME type and extension tables, and a table from the format the
 * spreadsheet loader detects to a FileType. Detect asks SpreadsheetLoader for the format and then
 * translates it through that table. An encrypted file opened without a password gives an encrypted
 * FileInfo with no type. A password exception is rethrown when a password was supplied. Detected
 * formats missing from the table give UnknownFileInfo.
 */
using System;
using Aspose.Cells;
using GalnoRas.Parser.Exceptions;
using FileType = GalnoRas.Parser.Options.FileType;

/// <summary>
/// Detects spreadsheet file types
/// </summary>
internal sealed class FileTypeDetector5 : FileTypeDetector7
{
    /// <summary>
    /// Several loader formats share one result: Excel95 and Excel97To2003 both give XLS, and Ooxml
    /// and Xlsx both give XLSX.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<FileFormatType, FileType> fileFormats;

    public override GalnoRas.Parser.Options.FileInfo Detect(System.IO.Stream document, GalnoRas.Parser.Options.LoadOptions options)
    {
        // The stream is checked first because the loader reads it and every result path uses
        // document.Length. Length also needs a stream that supports seeking.
        if (document == null)
            throw new ArgumentNullException("document");

        FileFormatInfo formatInfo = null;
        try
        {
            // Get format info
            formatInfo = SpreadsheetLoader.GetFormatInfo(document, options);
        }
        catch (InvalidPasswordException)
        {
            // If a password was given, the failure means that password was wrong, so the exception
            // goes to the caller. With no password, the file is reported as encrypted with a null
            // type.
            if (options != null && !string.IsNullOrEmpty(options.Password))
            {
                // Throw invalid password exception because password was included in options
                throw;
            }

            // Return file info indicating file encryption
            return new GalnoRas.Parser.Options.FileInfo(null, document.Length, true);
        }

        // Check supported types
        if (fileFormats.ContainsKey(formatInfo.FileFormatType))
        {
            // The type comes from the table, and the encryption flag comes straight from the
            // loader's format info.
            return new GalnoRas.Parser.Options.FileInfo(fileFormats[formatInfo.FileFormatType], document.Length, formatInfo.IsEncrypted);
        }

        // Unsupported type
        return UnknownFileInfo;
    }

    /// <summary> Fills the mime type, extension and file format dictionaries. </summary>
    public FileTypeDetector5()
    {
        // Keys are full MIME strings. The base class uses them for lookups by content type.
        mimeTypes["APPLICATION/VND.MS-EXCEL"] = FileType.XLS;
        mimeTypes["APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML"] = FileType.XLSX;
        mimeTypes["APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML.SHEET"] = FileType.XLSX;
        mimeTypes["APPLICATION/VND.MS-EXCEL.SHEET.BINARY.MACROENABLED.12"] = FileType.XLSB;
        mimeTypes["APPLICATION/VND.OASIS.OPENDOCUMENT.SPREADSHEET"] = FileType.ODS;
        mimeTypes["application/x-iwork-numbers-sffnumbers"] = FileType.NUMBERS;
        mimeTypes["TEXT/CSV"] = FileType.CSV;

        // Extension keys include the leading dot, so ".xlsx" in upper case maps to XLSX.
        extensions[".XLS"] = FileType.XLS;
        extensions[".XLSX"] = FileType.XLSX;
        extensions[".XLSB"] = FileType.XLSB;
        extensions[".ODS"] = FileType.ODS;
        extensions[".OTS"] = FileType.OTS;
        extensions[".XLSM"] = FileType.XLSM;
        extensions[".XLAM"] = FileType.XLAM;
        extensions[".XLA"] = FileType.XLA;
        extensions[".XLT"] = FileType.XLT;
        extensions[".XLTX"] = FileType.XLTX;
        extensions[".XLTM"] = FileType.XLTM;
        extensions[".NUMBERS"] = FileType.NUMBERS;
        extensions[".CSV"] = FileType.CSV;

        // Compose dictionary
        fileFormats = new System.Collections.Generic.Dictionary<FileFormatType, FileType>();

        // Maps the loader's detected format to the parser's FileType, and is read only by Detect.
        fileFormats[FileFormatType.Excel95] = FileType.XLS;
        fileFormats[FileFormatType.Excel97To2003] = FileType.XLS;
        fileFormats[FileFormatType.Xlt] = FileType.XLT;
        fileFormats[FileFormatType.Xlsx] = FileType.XLSX;
        fileFormats[FileFormatType.Xlam] = FileType.XLAM;
        fileFormats[FileFormatType.Xlsb] = FileType.XLSB;
        fileFormats[FileFormatType.Xlsm] = FileType.XLSM;
        fileFormats[FileFormatType.Xltx] = FileType.XLTX;
        fileFormats[FileFormatType.Xltm] = FileType.XLTM;
        fileFormats[FileFormatType.Ooxml] = FileType.XLSX;
        fileFormats[FileFormatType.Ods] = FileType.ODS;
        fileFormats[FileFormatType.Ots] = FileType.OTS;
        fileFormats[FileFormatType.Numbers09] = FileType.NUMBERS;
        // Presentation and word-processing formats the loader can detect are mapped too, so these
        // files get a type instead of UnknownFileInfo.
        fileFormats[FileFormatType.Pptx] = FileType.PPTX;
        fileFormats[FileFormatType.Pptm] = FileType.PPTM;
        fileFormats[FileFormatType.Ppsx] = FileType.PPSX;
        fileFormats[FileFormatType.Ppsm] = FileType.PPSM;
        fileFormats[FileFormatType.Potx] = FileType.POTX;
        fileFormats[FileFormatType.Potm] = FileType.POTM;
        fileFormats[FileFormatType.Docx] = FileType.DOCX;
        fileFormats[FileFormatType.Docm] = FileType.DOCM;
        fileFormats[FileFormatType.Dotx] = FileType.DOTX;
        fileFormats[FileFormatType.Dotm] = FileType.DOTM;
    }
}
