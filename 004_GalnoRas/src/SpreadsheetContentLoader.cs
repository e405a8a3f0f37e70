/*
 * Loads spreadsheet content for watermarking, using Aspose.Cells. SetSource detects the file
 * format once per source, caches it, and uses it to set the file type and the loaded flag.
 * LoadContent2 converts the caller's load options and builds a registry of watermark strategies
 * and search handlers. It then wraps the source, the detected format and the options in a
 * SpreadsheetContent. Cells exceptions with a file-format or IO code are treated as
 * unsupported-format errors.
 */
using System;
using Aspose.Cells;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Spreadsheet;
using GalnoRas.Watermark.Watermarks;
using FileType = GalnoRas.Watermark.Common.FileType;
using LoadOptions = GalnoRas.Watermark.Options.LoadOptions;

internal sealed partial class SpreadsheetContentLoader : FallbackLoader<SpreadsheetContent>
{
    /// <summary>
    /// Detected format of the current source; it is null until first needed and is reset whenever
    /// the source changes.
    /// </summary>
    private FileFormatInfo fileFormatInfo;

    private FileFormatInfo GetFileFormatInfo()
    {
        if (fileFormatInfo == null)
        {
            // Detection reads from the stream, so the stream is rewound first. Later calls reuse
            // the cached result without touching the stream.
            GetCurrentSource().SeekToStart();
            fileFormatInfo = FileFormatUtil.DetectFileFormat(GetCurrentSource().GetBaseStream());
        }
        return fileFormatInfo;
    }

    public override IContentLoader Clone()
    {
        return new SpreadsheetContentLoader(GetLoader()?.Clone());
    }

    public override void SetSource(StreamSlice source)
    {
        base.SetSource(source);
        // Clears the previous source's detection so that the new source is examined afresh.
        fileFormatInfo = null;
        try
        {
            SetFileType(ToFileType(GetFileFormatInfo().FileFormatType));
            // The loaded flag mirrors IsEncrypted, so it is true only for encrypted input.
            SetLoaded(GetFileFormatInfo().IsEncrypted);
        }
        catch
        {
            // Any failure during detection leaves the type Unknown and the flag false instead of
            // propagating.
            SetFileType(FileType.Unknown);
            SetLoaded(false);
        }
    }

    protected override SpreadsheetContent LoadContent2(LoadOptions loadOptions, WatermarkerSettings settings)
    {
        SpreadsheetLoadOptions aLoadOption = CreateLoadOptions(loadOptions, settings);
        // The stream is rewound again because format detection may have moved its position.
        GetCurrentSource().SeekToStart();

        // Text watermarks get strategies for Shape (the default), Background, HeaderFooter and
        // WordArt. Image watermarks get Shape (the default), Background and HeaderFooter, with no
        // WordArt strategy. Seven content handlers are then added in this order.
        var watermarkRenderers = new WatermarkStrategyRegistry<WatermarkKind>()
            .RegisterDefaultStrategy<TextWatermark, SpreadsheetWorksheet>(WatermarkKind.Shape, new SpreadsheetTextWatermarkRenderer(), true)
            .RegisterStrategy<TextWatermark, SpreadsheetWorksheet>(WatermarkKind.Background, new SpreadsheetTextWatermarkApplier())
            .RegisterStrategy<TextWatermark, SpreadsheetWorksheet>(WatermarkKind.HeaderFooter, new SpreadsheetTextWatermarkRenderer2())
            .RegisterStrategy<TextWatermark, SpreadsheetWorksheet>(WatermarkKind.WordArt, new SpreadsheetTextWatermarkProcessor())
            .RegisterDefaultStrategy<ImageWatermark, SpreadsheetWorksheet>(WatermarkKind.Shape, new SpreadsheetImageWatermarkApplier2(), true)
            .RegisterStrategy<ImageWatermark, SpreadsheetWorksheet>(WatermarkKind.Background, new WorksheetWatermarker())
            .RegisterStrategy<ImageWatermark, SpreadsheetWorksheet>(WatermarkKind.HeaderFooter, new SpreadsheetImageWatermarkApplier())
            .AddContentHandler(new SpreadsheetWatermarkSearcher2())
            .AddContentHandler(new SpreadsheetWatermarkSearcher())
            .AddContentHandler(new SpreadsheetWatermarkSearcher4())
            .AddContentHandler(new SpreadsheetWatermarkSearch())
            .AddContentHandler(new SpreadsheetWatermarkSearcher3())
            .AddContentHandler(new WorksheetWatermarkSearcher())
            .AddContentHandler(new SpreadsheetAttachedImageSearcher());

        return new SpreadsheetContent(GetCurrentSource(), watermarkRenderers, GetFileFormatInfo(), aLoadOption, settings);
    }

    protected override bool IsUnsupportedFormatException(Exception exception)
    {
        if (exception is CellsException cellsException)
        {
            // Only the FileFormat and IO codes count. Any other Cells error, or any exception that
            // is not from Cells, returns false.
            return cellsException.Code == ExceptionType.FileFormat || cellsException.Code == ExceptionType.IO;
        }
        return false;
    }

    public static FileType ToFileType(FileFormatType fileFormatType)
    {
        switch (fileFormatType)
        {
            case FileFormatType.Excel97To2003:
                return FileType.XLS;
            case FileFormatType.Xlsx:
                return FileType.XLSX;
            case FileFormatType.Xlsm:
                return FileType.XLSM;
            case FileFormatType.Xltx:
                return FileType.XLTX;
            case FileFormatType.Xltm:
                return FileType.XLTM;
            case FileFormatType.Xlsb:
                return FileType.XLSB;
            case FileFormatType.Ooxml:
                return FileType.OOXML;
            case FileFormatType.Xlt:
                return FileType.XLT;
            // Any format other than the eight listed maps to Unknown.
            default:
                return FileType.Unknown;
        }
    }

    public SpreadsheetLoadOptions CreateLoadOptions(LoadOptions loadOptions, WatermarkerSettings settings)
    {
        // An exact base LoadOptions, checked by type equality so subclasses don't match, keeps
        // only the password. OoxmlLoadOptions is handled the same way.
        if (loadOptions.GetType() == typeof(LoadOptions))
        {
            return new SpreadsheetLoadOptions(loadOptions.Password);
        }
        if (loadOptions is OoxmlLoadOptions)
        {
            return new SpreadsheetLoadOptions(loadOptions.Password);
        }
        if (loadOptions is SpreadsheetLoadOptions spreadsheetLoadOptions)
        {
            return spreadsheetLoadOptions;
        }
        // Any other options type is logged through the settings and then thrown.
        var exception = new UnknownLoadOptionsTypeException();
        settings.LogError(exception, "{0} is invalid as LoadOptions for SpreadsheetContent.", new object[] { loadOptions.GetType().Name });
        throw exception;
    }
}
