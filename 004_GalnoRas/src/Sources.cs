/*
 * Three separate pieces of the conversion pipeline. A spreadsheet loader falls back to default
 * spreadsheet load options and lists the file types it accepts. An image writer renders one page
 * of a loaded document to PNG, and an entry serializer writes a header followed by a timestamp.
 * The spreadsheet converter's factory configures fonts under a lock and a static flag before
 * building the converter, so a successful configuration is not repeated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class SpreadsheetConverter5 : LoaderBase
{
    /// <summary>
    /// Shared by every caller of CreateWithFontSettings. It is set only after font configuration
    /// succeeds, so a failed attempt is tried again on the next call.
    /// </summary>
    private static bool _fontsSet;
    // lock object for multitreading.
    private static readonly object FontsSetLock = new object();

    public override IConvertibleDocument LoadDocument(ConversionLoader loader)
    {
        // The `as` cast yields null when the loader has no options or has options of another type,
        // and default spreadsheet options are used in that case.
        var spreadsheetLoadOptions = loader.GetLoadOptions() as SpreadsheetLoadOptions ?? LoadOptionsFactory2.CreateSpreadsheetLoadOptions();
        return new SpreadsheetDocument(loader.WithLoadOptions(spreadsheetLoadOptions));
    }
    public static readonly IEnumerable<FileType> CanLoad = new[]
    {
        SpreadsheetFileType.Xls, SpreadsheetFileType.Xlsx, SpreadsheetFileType.Xlsm, SpreadsheetFileType.Xlsb,
        SpreadsheetFileType.Ods, SpreadsheetFileType.Ots, SpreadsheetFileType.Xltx, SpreadsheetFileType.Xltm,
        SpreadsheetFileType.Xlt, SpreadsheetFileType.Xlam, SpreadsheetFileType.Fods, SpreadsheetFileType.Sxc,
        SpreadsheetFileType.Numbers
    };

    public static SpreadsheetConverter5 CreateWithFontSettings(ConverterSettings settings)
    {
        // Holding the lock makes the flag check and the configuration one step, so concurrent
        // callers cannot both configure fonts.
        lock (FontsSetLock)
        {
            if (!_fontsSet)
            {
                // Any exception from configuration is swallowed, and _fontsSet stays false.
                try
                {
                    FontConfigurator.ConfigureCellsFonts(settings.FontDirectories);
                    _fontsSet = true;
                }
                catch
                {
                    // ignored
                }
            }
        }
        // The converter is created whether or not font configuration succeeded.
        return new SpreadsheetConverter5(settings);
    }
}

internal sealed class ImagePageSaver3 : ImageWriterBase
{
    /// <summary>
    /// Created lazily on the first page, then reused for later pages. Only PageSet and
    /// ProgressCallback are reassigned for each page.
    /// </summary>
    private ZenbeMex.Saving.ImageSaveOptions _imageSaveOptions = null;
    private readonly WordDocumentLoader _docInfo;

    private WordDocumentLoader GetDocInfo()
    {
        return this._docInfo;
    }

    protected internal override void SavePage(int pageNumber, System.IO.Stream outStream)
    {
        var imageSaveOptions = GetImageSaveOptions(pageNumber);
        this.GetDocInfo().GetDocument().Save(outStream, imageSaveOptions);
    }

    private ZenbeMex.Saving.ImageSaveOptions GetImageSaveOptions(int pageNumber)
    {
        if (this._imageSaveOptions == null)
            this._imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
        // The caller's page number is reduced by one before it becomes the PageSet index, so page
        // 3 becomes 2.
        this._imageSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
        // A new saving callback is taken from the loader for every page rendered.
        this._imageSaveOptions.ProgressCallback = this.GetDocInfo().CreateSavingCallback();
        return this._imageSaveOptions;
    }
}

internal sealed class TimestampedEntry : ContentSerializer
{
    private DateTime _timestamp;

    public TimestampedEntry(int width, int height, int pageCount, int number, DateTime modified)
        : base(new FileHeader(width, height, pageCount, number, RecordKind2.Timestamped))
    {
        SetTimestamp(modified);
    }

    /// <summary>
    /// Expects the stream to be positioned just past the header, where SaveBegin wrote the
    /// timestamp.
    /// </summary>
    public TimestampedEntry(FileHeader info, Stream stream)
        : base(info)
    {
        this.SetTimestamp(BinarySerializer.ReadDateTime(stream));
    }

    public DateTime GetTimestamp()
    {
        return this._timestamp;
    }

    private void SetTimestamp(DateTime value)
    {
        this._timestamp = value;
    }

    /// <summary>
    /// Writes the header first and the timestamp second. The stream-reading constructor reads them
    /// back in the same order.
    /// </summary>
    public override void SaveBegin(Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(GetTimestamp(), stream);
    }
}
