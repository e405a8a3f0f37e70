/*
 * Wraps a spreadsheet loaded through Aspose.Cells and routes watermark requests, encryption
 * settings, saving, preview and document info to it. The constructor records the detected file
 * type and encryption flag, loads the workbook, maps the workbook's format to the save format used
 * by later saves, and builds the worksheet collection that also becomes the content's children.
 * ApplyWatermark picks one private AddWatermark overload by the options type, and each overload
 * selects worksheet indexes and asks each chosen worksheet to add the mark. The internal Add and
 * Attach methods hand the content itself and a watermark to the shared strategy registry.
 * Disposing releases the workbook.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Spreadsheet;
using GalnoRas.Watermark.Watermarks;
using Aspose.Cells;
using FileFormatInfo = Aspose.Cells.FileFormatInfo;
using FileFormatType = Aspose.Cells.FileFormatType;
using SaveFormat = Aspose.Cells.SaveFormat;
using LoadOptions = Aspose.Cells.LoadOptions;
using SaveOptions = GalnoRas.Watermark.Options.SaveOptions;
using FileType = GalnoRas.Watermark.Common.FileType;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
    /// <summary>
    /// Represents the mean to operate with Spreadsheet files (XLS, XLSX, ODS etc).
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetContent : Content, IEncryptable
    {
        /// <summary>
        /// Registry shared with the base class and the worksheet collection; the Add and Attach
        /// methods below pass the content and a watermark to it, most of them with a WatermarkKind.
        /// </summary>
        private readonly WatermarkStrategyRegistry<WatermarkKind> shapeMarkupGenerator;
        /// <summary>
        /// File type detected before loading; returned by GetFileType and reported in document
        /// info.
        /// </summary>
        private readonly FileType orgFileType;
        /// <summary>
        /// Encryption flag from detection; it decides whether LoadWorkbook passes a password, so it
        /// must be assigned before LoadWorkbook runs.
        /// </summary>
        private readonly bool encrypted;
        /// <summary>
        /// SaveFormat stored as int and derived once from the loaded workbook; each SaveAs overload
        /// writes in this format, and Encrypt rejects it when it is Ods.
        /// </summary>
        private readonly int orgFileFormat;

        private SpreadsheetWorksheetCollection worksheets;

        private Workbook workbook;

        internal SpreadsheetContent(StreamSlice stream, WatermarkStrategyRegistry<WatermarkKind> shapeMarkupGenerator, FileFormatInfo fileFormatInfo, SpreadsheetLoadOptions loadOptions, WatermarkerSettings settings)
            : base(stream, shapeMarkupGenerator, loadOptions, settings)
        {
            this.shapeMarkupGenerator = shapeMarkupGenerator;
            this.orgFileType = SpreadsheetContentLoader.ToFileType(fileFormatInfo.FileFormatType);
            this.encrypted = fileFormatInfo.IsEncrypted;

            // The workbook must exist before its FileFormat is read below and before the worksheet
            // collection wraps its Worksheets.
            this.SetWorkbook(this.LoadWorkbook(loadOptions));

            // GetSaveFormat throws UnsupportedFileTypeException for formats outside its switch, so
            // such a workbook fails construction here.
            this.orgFileFormat = (int) this.GetSaveFormat(this.GetWorkbook().FileFormat);

            this.SetWorksheets(new SpreadsheetWorksheetCollection(this, this.GetWorkbook().Worksheets, shapeMarkupGenerator));
            // Children are the same worksheet collection exposed by Worksheets.
            this.SetChildren((IReadableList<ContentPart>) this.Worksheets);
        }

        /// <summary>
        /// Gets the worksheet collection.
        /// </summary>
        /// <value>The worksheet collection.</value>
        public SpreadsheetWorksheetCollection Worksheets
        {
            get { return this.worksheets; }
        }

        private void SetWorksheets(SpreadsheetWorksheetCollection value)
        {
            this.worksheets = value;
        }

        internal Workbook GetWorkbook()
        {
            return this.workbook;
        }

        private void SetWorkbook(Workbook value)
        {
            this.workbook = value;
        }

        internal void AddWatermarkWithEffects(Watermark watermark, SpreadsheetShapeSettings spreadsheetChapeSettings, ISpreadsheetWatermarkEffects spreadsheetWatermarkEffects)
        {
            // AngleHelper builds the settings from the shape settings and the optional effects; no
            // WatermarkKind is passed here, unlike the other add methods.
            var markup = AngleHelper.CreateSettings(watermark, spreadsheetChapeSettings, spreadsheetWatermarkEffects, this);
            this.shapeMarkupGenerator.AddWatermark((ContentPart) this, watermark, markup);
        }

        internal void AddOffsetWatermark(Watermark watermark, int width, int height)
        {
            // The width and height reach the registry only as a BackgroundSize setting for a
            // Background watermark.
            var markup = new SettingsCollection(new SettingsBase[] { new BackgroundSize(width, height) });
            this.shapeMarkupGenerator.AddWatermark(this, watermark, markup, WatermarkKind.Background);
        }

        /// <summary>
        /// Adds watermark
        /// </summary>
        /// <param name="watermark">Text watermark.</param>
        /// <param name="spreadsheetChapeSettings">The worksheet Text watermark shape settings.</param>
        internal void AddTextWatermark(TextWatermark watermark, SpreadsheetShapeSettings spreadsheetChapeSettings)
        {
            // The shape settings are wrapped in a one-item collection and the mark is built as
            // WordArt.
            this.shapeMarkupGenerator.AddWatermark(this,
                                                   watermark,
                                                   new SettingsCollection(new SettingsBase[] { spreadsheetChapeSettings }),
                                                   WatermarkKind.WordArt);
        }

        /// <summary>
        /// Adds watermark
        /// </summary>
        /// <param name="watermark">Watermark.</param>
        internal void AttachWatermark(Watermark watermark)
        {
            // Header/footer watermarks take no settings collection, so null is passed.
            this.shapeMarkupGenerator.AddWatermark(this, watermark, null, WatermarkKind.HeaderFooter);
        }

        /// <summary>
        /// Encrypts this instance.
        /// </summary>
        /// <param name="password">New document password.</param>
        public void Encrypt(string password)
        {
            // The Ods check runs before the password check, so an Ods file logs the error and
            // throws EncryptionIsNotSupportedException even for a null or empty password.
            if (this.orgFileFormat == (int) SaveFormat.Ods)
            {
                var e = new EncryptionIsNotSupportedException();
                this.GetSettings2().LogError(e, "ODS doesn't support encryption.");
                throw e;
            }

            ArgumentGuard2.RequireNotNullOrEmpty("password", password);
            // The password is stored on the workbook settings, which the SaveAs overloads write
            // out with the workbook.
            this.GetWorkbook().Settings.Password = password;
        }

        /// <summary>
        /// Decrypts this instance.
        /// </summary>
        public void Decrypt()
        {
            // Clearing the password means the next save writes the workbook without one.
            this.GetWorkbook().Settings.Password = null;
        }

        internal override void SaveAs(string outPath)
        {
            this.SaveAs(outPath, new SpreadsheetSaveOptions());
        }

        internal override void SaveAs(string outPath, SaveOptions options)
        {
            // The output format is the one recorded at load, so an Xlsb input is saved as Xlsb
            // whatever the path's extension.
            this.GetWorkbook().Save(outPath, (SaveFormat) this.orgFileFormat);
        }

        internal override void SaveAs(Stream outStream)
        {
            this.SaveAs(outStream, new SpreadsheetSaveOptions());
        }

        internal override void SaveAs(Stream outStream, SaveOptions options)
        {
            // Stream saves use the same recorded format.
            this.GetWorkbook().Save(outStream, (SaveFormat) this.orgFileFormat);
        }

        internal override IDocumentInfo GetDocumentInfo()
        {
            // Any exception while reading page setup or source length yields DocumentInfo3.Empty
            // instead of propagating.
            try
            {
                var pages = new System.Collections.Generic.List<PageInfo>(this.Worksheets.Count);
                for (var i = 0; i < this.Worksheets.Count; i++)
                {
                    // Page numbers are 1-based: a workbook with three sheets gives PageInfo
                    // numbers 1, 2 and 3, each with that sheet's page setup width and height.
                    pages.Add(new PageInfo(i + 1, this.Worksheets[i].PageSetup.Width, this.Worksheets[i].PageSetup.Height));
                }

                // Size comes from the source stream length, not from the workbook.
                return new DocumentInfo3(this.orgFileType, this.encrypted, this.Worksheets.Count, this.GetSource().GetLength(), pages);
            }
            catch
            {
                return DocumentInfo3.Empty;
            }
        }

        [SpecialName]
        internal override FileType GetFileType()
        {
            return this.orgFileType;
        }

        internal override void OnPrepare()
        {
            // The same watermark object is first added as a locked shape with no effects, then
            // given center/bottom alignment, then attached as a header/footer watermark; the
            // alignment is set only between those two calls.
            var addedWatermark = EvaluationLimits.CreateEvaluationWatermark();
            this.AddWatermarkWithEffects(addedWatermark, new SpreadsheetShapeSettings {IsLocked = true}, null);
            addedWatermark.HorizontalAlignment = HorizontalAlignment.Center;
            addedWatermark.VerticalAlignment = VerticalAlignment.Bottom;
            this.AttachWatermark(addedWatermark);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:GalnoRas.Watermark.Contents.ContentPart" /> object and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The workbook is disposed only on the managed path, before the base class cleans
                // up.
                this.GetWorkbook().Dispose();
            }

            base.Dispose(disposing);
        }

        internal override void ApplyWatermark(Watermark watermark, WatermarkOptions watermarkOptions)
        {
            if (watermark is TextWatermark)
            {
                var textWatermark = (TextWatermark)watermark;
                // A non-blank font folder replaces the font sources of the static FontConfigs with
                // that folder, including subfolders, which affects later rendering beyond this
                // content.
                if (!string.IsNullOrWhiteSpace(textWatermark.Font.FolderPath))
                {
                    FontConfigs.SetFontSources(new FontSourceBase[] { new FolderFontSource(textWatermark.Font.FolderPath, true) });
                }
            }
            // Options are matched by type in this order; any other options object, including null,
            // falls through to ScanWatermark.
            if(watermarkOptions is SpreadsheetBackgroundWatermarkOptions)
            {
                var currentOptions = (SpreadsheetBackgroundWatermarkOptions)(watermarkOptions);
                this.AddWatermark(watermark, currentOptions);
            }
            else if (watermarkOptions is SpreadsheetWatermarkShapeOptions)
            {
                var currentOptions = (SpreadsheetWatermarkShapeOptions)(watermarkOptions);
                this.AddWatermark(watermark, currentOptions);
            }
            else if (watermarkOptions is SpreadsheetWatermarkModernWordArtOptions)
            {
                var currentOptions = (SpreadsheetWatermarkModernWordArtOptions)(watermarkOptions);
                this.AddWatermark(watermark, currentOptions);
            }
            else if (watermarkOptions is SpreadsheetWatermarkHeaderFooterOptions)
            {
                var currentOptions = (SpreadsheetWatermarkHeaderFooterOptions)(watermarkOptions);
                this.AddWatermark(watermark, currentOptions);
            }
            else
            {
                this.ScanWatermark(watermark);
            }
        }

        internal override void GeneratePreview(PreviewOptions previewOptions)
        {
            // Rendering reads the workbook as it stands at call time.
            new SpreadsheetPreviewRenderer(previewOptions, this.GetWorkbook()).RenderPages();
        }

        private void AddWatermark(Watermark watermark, SpreadsheetWatermarkHeaderFooterOptions watermarkOptions)
        {
            // The selector gets a flag for WorksheetIndex == -1 together with the watermark's
            // PagesSetup, the sheet count and the index, and returns the zero-based sheet indexes
            // to mark.
            var selectedWorksheetIndexes = PageSelector2.SelectPagesFromNullable(watermarkOptions.WorksheetIndex == -1, watermark.PagesSetup, this.Worksheets.Count, watermarkOptions.WorksheetIndex);

            for (var i = 0; i < this.Worksheets.Count; i++)
            {
                var worksheet = this.Worksheets[i];
                // Indexes outside 0 to Count-1 are never visited by this loop, so they are
                // ignored.
                if (selectedWorksheetIndexes.Contains(i))
                {
                    worksheet.AddWatermark2(watermark);
                }
            }
        }

        private void AddWatermark(Watermark watermark, SpreadsheetWatermarkModernWordArtOptions watermarkOptions)
        {
            // Watermarks without content are rejected with InvalidOperationException before any
            // sheet is touched.
            if (!watermark.HasContent())
            {
                throw new InvalidOperationException("Cannot add non TextWatermark as Modern Word Art");
            }
            // One settings object is shared by every selected sheet.
            var shapeSettings = new SpreadsheetShapeSettings
            {
                IsLocked = watermarkOptions.IsLocked,
                Name = watermarkOptions.Name,
                AlternativeText = watermarkOptions.AlternativeText
            };

            var selectedWorksheetIndexes = PageSelector2.SelectPagesFromNullable(watermarkOptions.WorksheetIndex == -1, watermark.PagesSetup, this.Worksheets.Count, watermarkOptions.WorksheetIndex);

            for (var i = 0; i < this.Worksheets.Count; i++)
            {
                var worksheet = this.Worksheets[i];
                if (selectedWorksheetIndexes.Contains(i))
                {
                    worksheet.AddTextWatermark((TextWatermark)watermark, shapeSettings);
                }
            }
        }

        private void AddWatermark(Watermark watermark, SpreadsheetWatermarkShapeOptions watermarkOptions)
        {
            var shapeSettings = new SpreadsheetShapeSettings
            {
                IsLocked = watermarkOptions.IsLocked,
                Name = watermarkOptions.Name,
                AlternativeText = watermarkOptions.AlternativeText
            };

            var selectedWorksheetIndexes = PageSelector2.SelectPagesFromNullable(watermarkOptions.WorksheetIndex == -1, watermark.PagesSetup, this.Worksheets.Count, watermarkOptions.WorksheetIndex);

            for (var i = 0; i < this.Worksheets.Count; i++)
            {
                var worksheet = this.Worksheets[i];
                if (selectedWorksheetIndexes.Contains(i))
                {
                    // Effects from the options go unchanged to each selected sheet.
                    worksheet.AddWatermarkWithEffects(watermark, shapeSettings, watermarkOptions.Effects);
                }
            }
        }

        private void AddWatermark(Watermark watermark, SpreadsheetBackgroundWatermarkOptions watermarkOptions)
        {
            var selectedWorksheetIndexes = PageSelector2.SelectPagesFromNullable(watermarkOptions.WorksheetIndex == -1, watermark.PagesSetup, this.Worksheets.Count, watermarkOptions.WorksheetIndex);

            for (var i = 0; i < this.Worksheets.Count; i++)
            {
                var worksheet = this.Worksheets[i];
                if (selectedWorksheetIndexes.Contains(i))
                {
                    // Background width and height from the options are passed unchanged to each
                    // selected sheet.
                    worksheet.AddWatermarkAt(watermark, watermarkOptions.BackgroundWidth, watermarkOptions.BackgroundHeight);
                }
            }
        }

        /// <summary>
        /// Maps the detected load format to the matching save format; templates and add-ins keep
        /// their own format rather than being converted.
        /// </summary>
        private SaveFormat GetSaveFormat(FileFormatType fileFormatType)
        {
            switch (fileFormatType)
            {
                case FileFormatType.Xlsx:
                    return SaveFormat.Xlsx;

                case FileFormatType.Xlsm:
                    return SaveFormat.Xlsm;

                case FileFormatType.Xltx:
                    return SaveFormat.Xltx;

                case FileFormatType.Xltm:
                    return SaveFormat.Xltm;

                case FileFormatType.Xlam:
                    return SaveFormat.Xlam;

                case FileFormatType.Xlsb:
                    return SaveFormat.Xlsb;

                case FileFormatType.Excel97To2003:
                // The numeric value 52 is mapped to the same save format as Excel97To2003.
                case (FileFormatType)52:
                    return SaveFormat.Excel97To2003;

                case FileFormatType.Ods:
                    return SaveFormat.Ods;
                // Any other format, such as Csv, is logged and rejected.
                default:
                    var e = new UnsupportedFileTypeException();
                    this.GetSettings2().LogError(e, "{0} is not supported for now.", fileFormatType);
                    throw e;
            }
        }

        private Workbook LoadWorkbook(SpreadsheetLoadOptions loadOptions)
        {
            var loadNativeOptions = new LoadOptions();
            // The caller's password is forwarded only when detection marked the file as encrypted;
            // for other files it is ignored.
            if (this.encrypted)
            {
                loadNativeOptions.Password = loadOptions.Password;
            }

            // The workbook is read from the underlying source stream, with the content settings
            // passed along.
            return WorkbookFactory3.LoadWorkbook(this.GetSource().GetBaseStream(), loadNativeOptions, this.GetSettings());
        }
    }
}
