/*
 * Opens spreadsheets with Aspose.Cells on behalf of the parser, mapping the parser's file types
 * and password onto Cells load options. Load feeds cell values to a LightCellsDataHandler and then
 * disposes the workbook. OpenWorkbook hands the workbook to the caller, and DetectFileFormat only
 * sniffs the format. Each entry point rewinds the stream to position 0 first. Cells errors for a
 * truncated stream, a wrong password or an unreadable file are turned into the parser's
 * InvalidPasswordException or UnsupportedDocumentFormatException.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using GalnoRas.Parser.Exceptions;
using FileType = GalnoRas.Parser.Options.FileType;
using ParserLoadOptions = GalnoRas.Parser.Options.LoadOptions;

internal static class SpreadsheetLoader
{
    /// <summary>
    /// Built once when the class is first used. File types missing from this table load with
    /// LoadFormat.Auto.
    /// </summary>
    private static readonly Dictionary<FileType, LoadFormat> loadFormats = CreateLoadFormats();

    public static void Load(LightCellsDataHandler handler, Stream stream, FileType fileType, ParserLoadOptions loadOptions)
    {
        stream.Position = 0L;
        Aspose.Cells.LoadOptions options = ToLoadOptions(fileType, loadOptions);
        // Limits loading to cell values and attaches the handler, which receives the cells while
        // the workbook is being built. The workbook object itself is then discarded.
        options.LoadFilter.LoadDataFilterOptions = LoadDataFilterOptions.CellValue;
        options.LightCellsDataHandler = handler;
        Workbook workbook = null;
        try
        {
            // Runs before every workbook creation, both here and in OpenWorkbook.
            LazySingleton<SignatureIds>.GetInstance().ProcessString(options, true, "");
            workbook = CreateWorkbook(stream, options);
        }
        finally
        {
            // workbook stays null if creation throws, so only a workbook that was actually created
            // is disposed, and the exception still propagates.
            if (workbook != null)
            {
                workbook.Dispose();
            }
        }
    }

    /// <summary>
    /// The returned workbook belongs to the caller, who must dispose it.
    /// </summary>
    public static Workbook OpenWorkbook(Stream stream, FileType fileType, ParserLoadOptions loadOptions)
    {
        stream.Position = 0L;
        Aspose.Cells.LoadOptions options = ToLoadOptions(fileType, loadOptions);
        LazySingleton<SignatureIds>.GetInstance().ProcessString(options, true, "");
        return CreateWorkbook(stream, options);
    }

    public static FileFormatInfo DetectFileFormat(Stream stream, ParserLoadOptions loadOptions)
    {
        try
        {
            // A null or empty password counts as none, so detection runs without one.
            bool noPassword = loadOptions == null || string.IsNullOrEmpty(loadOptions.Password);
            stream.Position = 0L;
            FileFormatInfo info = noPassword
                ? FileFormatUtil.DetectFileFormat(PassThroughStreams.ReturnStream(stream))
                : FileFormatUtil.DetectFileFormat(PassThroughStreams.ReturnStream(stream), loadOptions.Password);
            // An encrypted result whose format type is Ooxml is reported as a wrong password
            // instead of being returned.
            if (info.IsEncrypted && info.FileFormatType == FileFormatType.Ooxml)
            {
                throw new InvalidPasswordException();
            }
            return info;
        }
        catch (EndOfStreamException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (CellsException ex)
        {
            // Only the Cells IncorrectPassword code becomes a password error. Every other
            // CellsException becomes an unsupported format, and other exception types pass through
            // unchanged.
            if (ex.Code == ExceptionType.IncorrectPassword)
            {
                throw new InvalidPasswordException();
            }
            throw new UnsupportedDocumentFormatException();
        }
    }

    public static bool IsXlsFormat(LoadFormat loadFormat)
    {
        return loadFormat == LoadFormat.Excel97To2003;
    }

    private static Workbook CreateWorkbook(Stream stream, Aspose.Cells.LoadOptions options)
    {
        try
        {
            stream.Position = 0L;
            return options == null
                ? new Workbook(PassThroughStreams.ReturnStream(stream))
                : new Workbook(PassThroughStreams.ReturnStream(stream), options);
        }
        catch (EndOfStreamException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (CellsException ex)
        {
            if (ex.Code == ExceptionType.IncorrectPassword)
            {
                throw new InvalidPasswordException();
            }
            throw new UnsupportedDocumentFormatException();
        }
    }

    private static Dictionary<FileType, LoadFormat> CreateLoadFormats()
    {
        return new Dictionary<FileType, LoadFormat>
        {
            [FileType.CSV] = LoadFormat.Csv,
            [FileType.XLS] = LoadFormat.Excel97To2003,
            [FileType.XLSX] = LoadFormat.Xlsx,
            [FileType.XLSB] = LoadFormat.Xlsb,
            [FileType.ODS] = LoadFormat.Ods,
            [FileType.OTS] = LoadFormat.Ots,
            [FileType.NUMBERS] = LoadFormat.Numbers
        };
    }

    public static Aspose.Cells.LoadOptions ToLoadOptions(FileType fileType, ParserLoadOptions loadOptions)
    {
        // A null file type, or one outside the table, falls back to Auto. For example,
        // FileType.XLSX maps to LoadFormat.Xlsx.
        LoadFormat loadFormat = fileType != null && loadFormats.ContainsKey(fileType)
            ? loadFormats[fileType]
            : LoadFormat.Auto;
        // The password is copied as it is; a null loadOptions gives a null password.
        return new Aspose.Cells.LoadOptions(loadFormat) { Password = loadOptions == null ? null : loadOptions.Password };
    }

    public static FileType ToFileType(Aspose.Cells.Drawing.ImageType imageType)
    {
        switch (imageType)
        {
            case Aspose.Cells.Drawing.ImageType.Emf:
                return FileType.EMF;
            case Aspose.Cells.Drawing.ImageType.Wmf:
                return FileType.WMF;
            case Aspose.Cells.Drawing.ImageType.Pict:
                return FileType.PICT;
            case Aspose.Cells.Drawing.ImageType.Jpeg:
                return FileType.JPEG;
            case Aspose.Cells.Drawing.ImageType.Png:
                return FileType.PNG;
            case Aspose.Cells.Drawing.ImageType.Bmp:
                return FileType.BMP;
            case Aspose.Cells.Drawing.ImageType.Gif:
                return FileType.GIF;
            case Aspose.Cells.Drawing.ImageType.Tiff:
                return FileType.TIFF;
            case Aspose.Cells.Drawing.ImageType.Svg:
                return FileType.SVG;
            // Image types without a listed case, including any added to Cells later, map to
            // FileType.Unknown.
            default:
                return FileType.Unknown;
        }
    }
}
