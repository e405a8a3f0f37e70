/*
 * Holds the public licensing entry points and the option objects that describe how a spreadsheet
 * or image is signed, searched and saved. License and Metered keep no state of their own and pass
 * each call to static licensing helpers. The sign option classes store appearance and position
 * values; BarcodeSignOptions validates them, builds cached border render data and builds the
 * barcode generator settings. The spreadsheet option classes place a signature either by pixel
 * Top/Left or by row/column number, and setting one clears the other. CellsSaveOptions works out
 * the output format from the source format first and then lets an explicit FileFormat override it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Signature
{
    /// <summary>
    /// Thin wrapper: every member goes to EvaluationLimits, so the license state it reports is
    /// whatever that helper currently holds, not anything kept by this instance.
    /// </summary>
    public class License
    {
        public License()
        {
        }

        public void SetLicense(string licensePath)
        {
            EvaluationLimits.LoadLicense(licensePath);
        }

        public void SetLicense(Stream licenseStream)
        {
            EvaluationLimits.LoadLicense(licenseStream);
        }
        
        /// <summary>
        /// Evaluated on every read rather than cached, so it reflects the most recent SetLicense
        /// call made through any License instance.
        /// </summary>
        public bool Valid
        {
            get { return EvaluationLimits.IsLicensed(); }
        }
    }

    /// <summary>
    /// Wrapper over metered licensing; the key pair goes to LicenseChecker and the balance comes
    /// from the shared LicenseManager instance.
    /// </summary>
    public class Metered
    {
        public Metered()
        {
        }

        /// <summary>
        /// Any rejection of the key pair surfaces from LicenseChecker.ValidateCredentials; this
        /// method adds no checks of its own.
        /// </summary>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            LicenseChecker.ValidateCredentials(publicKey, privateKey);
        }

        /// <summary>
        /// Static, so it reads the balance from the LicenseManager singleton rather than from
        /// anything stored on a Metered object.
        /// </summary>
        public static decimal GetConsumptionQuantity()
        {
            return LicenseManager.GetInstance().GetCreditBalance();
        }
    }
}

namespace GalnoRas.Signature.Options
{
    using System.Collections.Generic;
    using GalnoRas.Signature.Domain;
    using GalnoRas.Signature.Domain.Extensions;
    using System.Drawing;
    using System;
    using Brush = GalnoRas.Signature.Domain.Extensions.Brush;

    /// <summary>
    /// Base for barcode signatures: it keeps its own backing fields for the colour and brush
    /// properties it overrides, adds border, opacity, margin and code-text settings, and turns them
    /// into render data and generator settings.
    /// </summary>
    public abstract class BarcodeSignOptions : SignTextOptions, IOpacity
    {
        private BarcodeType _encodeType;
        private Color _foreColor;
        private Color _borderColor;
        private Color _backgroundColor;
        private Brush _backgroundBrushStyle;
        private bool _borderVisiblity;
        private DashStyle _borderDashStyle;
        private double _borderWeight;
        private double _opacity;
        private Padding _innerMargins;
        private CodeTextAlignment _codeTextAlignment;
        /// <summary>
        /// InitializeDefaults runs after the base constructor, so its values replace any defaults
        /// the base set for the overridden colour properties.
        /// </summary>
        protected BarcodeSignOptions() : base() 
        {
            InitializeDefaults();
        }

        protected BarcodeSignOptions(String text) : base(text) 
        {
            InitializeDefaults();
        }

        public BarcodeType EncodeType
        {
            get { return _encodeType; }
            set { _encodeType = value; }
        }

        public override Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public override Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        public override Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public override Brush BackgroundBrushStyle
        {
            get { return _backgroundBrushStyle; }
            set { _backgroundBrushStyle = value; }
        }

        public bool BorderVisiblity
        {
            get { return _borderVisiblity; }
            set { _borderVisiblity = value; }
        }

        public DashStyle BorderDashStyle
        {
            get { return _borderDashStyle; }
            set { _borderDashStyle = value; }
        }

        public double BorderWeight
        {
            get { return _borderWeight; }
            set { _borderWeight = value; }
        }

        /// <summary>
        /// No range check is made here; InitializeDefaults starts it at 1.
        /// </summary>
        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

        /// <summary>
        /// Null by default; BuildBarcode passes the value to BarcodeHelpers.ApplyMargins unchanged,
        /// null included.
        /// </summary>
        public Padding InnerMargins
        {
            get { return _innerMargins; }
            set { _innerMargins = value; }
        }

        public CodeTextAlignment CodeTextAlignment
        {
            get { return _codeTextAlignment; }
            set { _codeTextAlignment = value; }
        }

        /// <summary>
        /// Supplies a BarcodeStampRenderer as the converter used to draw this signature.
        /// </summary>
        internal override ImageConverter CreateState()
        {
            return new BarcodeStampRenderer();
        }

        /// <summary>
        /// Base checks run first, then an encode type is required, and finally the encode type
        /// applies its own settings to this object, so any change it makes takes effect during
        /// validation, before rendering.
        /// </summary>
        internal override void ValidateOptions()
        {
            base.ValidateOptions();
            if (EncodeType == null)
            {
                // The message text comes from StringDecryptor by numeric id; no format arguments
                // are passed.
                ThrowError(StringDecryptor.GetString(-2029204262), new string[0]);
            }
            EncodeType.ApplySignOptions(this);
        }

        /// <summary>
        /// Built once and cached in renderData: after the first call, later changes to
        /// BorderVisiblity, BorderColor, BorderDashStyle or BorderWeight no longer affect the
        /// returned value. With the border hidden, an empty LineStyle is returned.
        /// </summary>
        internal override LineStyle GetRenderData()
        {
            if (renderData == null)
            {
                renderData = new LineStyle();
                if (BorderVisiblity)
                {
                    // An image appearance supplies the border style itself, so the border
                    // properties of this object are not consulted on that path.
                    if (Appearance != null && Appearance is ImageAppearance)
                    {
                        ImageConverter.vj(Appearance as ImageAppearance, renderData);
                    }
                    else
                    {
                        renderData.SetColor(BorderColor);
                        renderData.SetDashPattern(DashPatternProvider.GetDashArray(BorderDashStyle));
                        // The cast truncates toward zero: a BorderWeight of 2.7 gives a line width
                        // of 2, and anything below 1 gives 0.
                        renderData.SetWidth((int)BorderWeight);
                    }
                }
            }
            return renderData;
        }

        /// <summary>
        /// Leaves the border fields at their type defaults: hidden, weight 0 and the first
        /// DashStyle value, so a border shows only after BorderVisiblity is set.
        /// </summary>
        internal void InitializeDefaults()
        {
            EncodeType = BarcodeTypes.EAN8;
            Opacity = 1F;
            InnerMargins = null;
            CodeTextAlignment = CodeTextAlignment.None;
            BackgroundColor = SignTextOptions.DefaultBackgroundColor;
            // Transparent, so even with BorderVisiblity on, no visible border colour appears until
            // BorderColor is set.
            BorderColor = Color.Transparent;
            ForeColor = SignTextOptions.DefaultForeColor;
        }

        /// <summary>
        /// The builder must be attached before the background and margin helpers run, because both
        /// read it back through GetBuilder; the enabled flag and scale come from BorderVisiblity
        /// and BorderWeight.
        /// </summary>
        internal BarcodeSettings BuildBarcode()
        {
            BarcodeSettings v = new BarcodeSettings();
            v.SetEnabled(this.BorderVisiblity);
            v.SetScale(this.BorderWeight);
            // ForeColor is used for both the bars and the code text, so the two cannot be coloured
            // separately through this object.
            v.SetBuilder(new Aspose.BarCode.BarCodeBuilder
            {
                EncodeType = (Aspose.BarCode.Generation.BaseEncodeType)this.EncodeType.GetEncodeType(),
                CodeText = this.Text,
                ForeColor = this.ForeColor,
                CodeTextColor = this.ForeColor,
                CodeLocation = BarcodeHelpers.ToCodeLocation(CodeTextAlignment)
            });
            SignFillHelper.ApplyBarcodeBackground(v.GetBuilder(), this);
            BarcodeHelpers.ApplyMargins(this.InnerMargins, v.GetBuilder());
            return v;
        }
    }

    /// <summary>
    /// BMP output settings; the constructor defaults are 32 bits per pixel, uncompressed RGB and 96
    /// dpi on both axes.
    /// </summary>
    public sealed class BmpSaveOptions : ImagesSaveOptions
    {
        private int _bitsPerPixel;
        private BitmapCompression _compression;
        private double _horizontalResolution;
        private double _verticalResolution;
        private ImagesSaveFileFormat _FileFormat;
        public BmpSaveOptions()
        {
            FileFormat = ImagesSaveFileFormat.Bmp;
            BitsPerPixel = 32;
            Compression = BitmapCompression.Rgb;
            HorizontalResolution = 96;
            VerticalResolution = 96;
        }

        public int BitsPerPixel
        {
            get { return _bitsPerPixel; }
            set { _bitsPerPixel = value; }
        }

        public BitmapCompression Compression
        {
            get { return _compression; }
            set { _compression = value; }
        }

        public double HorizontalResolution
        {
            get { return _horizontalResolution; }
            set { _horizontalResolution = value; }
        }

        public double VerticalResolution
        {
            get { return _verticalResolution; }
            set { _verticalResolution = value; }
        }


        internal ImagesSaveFileFormat GetFileFormat()
        {
            return _FileFormat;
        }

        internal void SetFileFormat(ImagesSaveFileFormat value)
        {
            _FileFormat = value;
        }

        /// <summary>
        /// A new BmpOptions is filled from this object's four properties only; the incoming options
        /// and image arguments are not read.
        /// </summary>
        override internal SelneNo.ImageOptionsBase BuildImageOptions(SelneNo.ImageOptionsBase options, SelneNo.Image image)
        {
            SelneNo.ImageOptions.BmpOptions result = new SelneNo.ImageOptions.BmpOptions();
            result.BitsPerPixel = BitsPerPixel;
            result.Compression = ToBitmapCompression(Compression);
            result.HorizontalResolution = HorizontalResolution;
            result.VerticalResolution = VerticalResolution;
            return result;
        }


        /// <summary>
        /// Maps each named compression to the image library value of the same name; any value
        /// outside the six cases becomes Bitfields.
        /// </summary>
        internal SelneNo.FileFormats.Bmp.BitmapCompression ToBitmapCompression(BitmapCompression compression)
        {
            // Starting at Bitfields means the result is assigned even before the switch runs; the
            // default branch sets the same value.
            SelneNo.FileFormats.Bmp.BitmapCompression result = SelneNo.FileFormats.Bmp.BitmapCompression.Bitfields;
            switch (compression)
            {
                case BitmapCompression.Rgb:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Rgb;
                    break;

                case BitmapCompression.Rle8:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Rle8;
                    break;

                case BitmapCompression.Rle4:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Rle4;
                    break;

                case BitmapCompression.Bitfields:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Bitfields;
                    break;

                case BitmapCompression.Jpeg:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Jpeg;
                    break;

                case BitmapCompression.Png:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Png;
                    break;

                default:
                    result = SelneNo.FileFormats.Bmp.BitmapCompression.Bitfields;
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Barcode signature placed on a worksheet: the sheet is given by SheetNumber and the spot
    /// either by pixel Top/Left or by RowNumber/ColumnNumber.
    /// </summary>
    public class CellsBarcodeSignOptions : BarcodeSignOptions
    {
        /// <summary>
        /// GetRowMeasure/SetRowMeasure read and write _width, the column measure pair uses _height,
        /// and the size measure pair uses _margin.
        /// </summary>
        private GalnoRas.Signature.Domain.MeasureType _width;
        private GalnoRas.Signature.Domain.MeasureType _height;
        private GalnoRas.Signature.Domain.MeasureType _margin;
        private Padding _margins;
        private int _documentPageNumber;
        private int _top;
        private int _left;
        private int _rowNumber;
        private int _columnNumber;

        /// <summary>
        /// The base constructor, which sets the barcode defaults, runs first; InitDefaults then
        /// resets the sheet and position values.
        /// </summary>
        public CellsBarcodeSignOptions()
        {
            InitDefaults();
        }

        public CellsBarcodeSignOptions(string text): base(text)
        {
            InitDefaults();
        }

        internal GalnoRas.Signature.Domain.MeasureType GetRowMeasure()
        {
            return _width;
        }

        internal void SetRowMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _width = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetColumnMeasure()
        {
            return _height;
        }

        internal void SetColumnMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _height = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetSizeMeasure()
        {
            return _margin;
        }

        internal void SetSizeMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _margin = value;
        }

        public override Padding Margin
        {
            get { return _margins; }
            set { _margins = value; }
        }

        public override int DocumentPageNumber
        {
            get { return _documentPageNumber; }
            set { _documentPageNumber = value; }
        }

        /// <summary>
        /// An alias for DocumentPageNumber; the two always read the same stored value.
        /// </summary>
        public int SheetNumber
        {
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }

        /// <summary>
        /// Setting Top clears RowNumber, and setting RowNumber clears Top, so only the most
        /// recently set mode is non-zero. For example, RowNumber = 5 followed by Top = 40 leaves
        /// Top 40 and RowNumber 0.
        /// </summary>
        public override int Top
        {
            get { return _top; }
            set { _top = value; _rowNumber = 0; }
        }

        /// <summary>
        /// Left and ColumnNumber clear each other in the same way as Top and RowNumber.
        /// </summary>
        public override int Left
        {
            get { return _left; }
            set { _left = value; _columnNumber = 0; }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { _rowNumber = value; _top = 0; }
        }

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; _left = 0; }
        }

        /// <summary>
        /// The sheet number serves as the page number for PageNumberResolver together with
        /// SignAllPages and PagesSetup.
        /// </summary>
        internal override List<int> GetPageNumbers(int pageCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, this.PagesSetup, DocumentPageNumber, pageCount);
        }

        /// <summary>
        /// Setting ColumnNumber and RowNumber to 0 also zeroes Left and Top through their setters,
        /// so all four position values start at 0 on sheet 1.
        /// </summary>
        internal void InitDefaults()
        {
            SheetNumber = 1;
            ColumnNumber = 0;
            RowNumber = 0;
            this.Height = 0;
            this.Width = 0;
            this.Margin = new Padding();
        }

        /// <summary>
        /// Only RowNumber and ColumnNumber reach the layout; pixel Top and Left are not passed.
        /// </summary>
        internal void ApplyPosition(LayoutSettings Cells)
        {
            Cells.Width(RowNumber);
            Cells.Height(ColumnNumber);
        }
    }

    /// <summary>
    /// QR-code counterpart of the spreadsheet barcode options, with the same sheet alias, the same
    /// mutually clearing Top/RowNumber and Left/ColumnNumber pairs, and the same defaults.
    /// </summary>
    public class CellsQRCodeSignOptions : QRCodeSignOptions
    {
        private GalnoRas.Signature.Domain.MeasureType _width;
        private GalnoRas.Signature.Domain.MeasureType _height;
        private GalnoRas.Signature.Domain.MeasureType _margin;
        private Padding _margins;
        private int _documentPageNumber;
        private int _top;
        private int _left;
        private int _rowNumber;
        private int _columnNumber;

        public CellsQRCodeSignOptions()
        {
            InitDefaults();
        }

        public CellsQRCodeSignOptions(string text) : base(text)
        {
            InitDefaults();
        }

        internal GalnoRas.Signature.Domain.MeasureType GetRowMeasure()
        {
            return _width;
        }

        internal void SetRowMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _width = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetColumnMeasure()
        {
            return _height;
        }

        internal void SetColumnMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _height = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetSizeMeasure()
        {
            return _margin;
        }

        internal void SetSizeMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _margin = value;
        }

        public override Padding Margin
        {
            get { return _margins; }
            set { _margins = value; }
        }

        public override int DocumentPageNumber
        {
            get { return _documentPageNumber; }
            set { _documentPageNumber = value; }
        }

        public int SheetNumber
        {
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }

        /// <summary>
        /// Assigning Top clears RowNumber; assigning RowNumber below clears Top.
        /// </summary>
        public override int Top
        {
            get { return _top; }
            set { _top = value; _rowNumber = 0; }
        }

        public override int Left
        {
            get { return _left; }
            set {_left = value; _columnNumber = 0; }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { _rowNumber = value; _top = 0; }
        }

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; _left = 0; }
        }

        internal override List<int> GetPageNumbers(int pageCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, this.PagesSetup, DocumentPageNumber, pageCount);
        }

        /// <summary>
        /// Ends with sheet 1 and all four position values at 0, because the row and column setters
        /// also zero Top and Left.
        /// </summary>
        internal void InitDefaults()
        {
            SheetNumber = 1;
            ColumnNumber = 0;
            RowNumber = 0;
            this.Height = 0;
            this.Width = 0;
            this.Margin = new Padding();
        }

        internal void ApplyPosition(LayoutSettings Cells)
        {
            Cells.Width(RowNumber);
            Cells.Height(ColumnNumber);
        }
    }

    /// <summary>
    /// Spreadsheet save settings; every constructor runs ApplyDefaults after the base one, giving
    /// an empty password and the Default file format.
    /// </summary>
    public class CellsSaveOptions : SaveOptions
    {
        private CellsSaveFileFormat _fileFormat;
        public CellsSaveOptions() : base()
        {
            this.ApplyDefaults();
        }

        public CellsSaveOptions(OutputType outputType) : base(outputType)
        {
            this.ApplyDefaults();
        }

        public CellsSaveOptions(OutputType outputType, bool overwriteExistingFile) : base(outputType, overwriteExistingFile)
        {
            this.ApplyDefaults();
        }

        public CellsSaveFileFormat FileFormat
        {
            get { return _fileFormat; }
            set { _fileFormat = value; }
        }

        internal void ApplyDefaults()
        {
            Password = string.Empty;
            FileFormat = CellsSaveFileFormat.Default;
        }

        /// <summary>
        /// Chooses a save format that matches the source: Ods stays Ods, both Xls variants become
        /// Excel97To2003, Xltm stays Xltm, and everything else becomes Xlsx. loadOptions must be
        /// non-null because its source format is read unconditionally.
        /// </summary>
        internal static Aspose.Cells.SaveFormat MapLoadFormat(LoadOptions loadOptions)
        {
            Aspose.Cells.SaveFormat result = Aspose.Cells.SaveFormat.Xlsx;
            global::FileFormat currentLoadFormat = loadOptions.GetSourceFormat();
            switch (currentLoadFormat)
            {
                case global::FileFormat.Ods:
                    result = Aspose.Cells.SaveFormat.Ods;
                    break;

                case global::FileFormat.Xls:
                    result = Aspose.Cells.SaveFormat.Excel97To2003;
                    break;

                case global::FileFormat.Xls2003:
                    result = Aspose.Cells.SaveFormat.Excel97To2003;
                    break;

                case global::FileFormat.Xltm:
                    result = Aspose.Cells.SaveFormat.Xltm;
                    break;

                default:
                    result = Aspose.Cells.SaveFormat.Xlsx;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The source-based format is the fallback; an explicit FileFormat on a CellsSaveOptions
        /// replaces it. For example, an Xls source with FileFormat Default saves as Excel97To2003,
        /// while FileFormat Pdf saves as Pdf.
        /// </summary>
        internal static Aspose.Cells.SaveFormat ResolveSaveFormat(LoadOptions loadOptions, SaveOptions saveOptions)
        {
            Aspose.Cells.SaveFormat result = MapLoadFormat(loadOptions);
            // Any other SaveOptions type, or null, yields null here, so the source-based format is
            // kept.
            CellsSaveOptions options = saveOptions as CellsSaveOptions;
            if (options != null)
            {
                // Default and any value without a case leave the source-based result unchanged.
                switch (options.FileFormat)
                {
                    case CellsSaveFileFormat.CSV:
                        result =  Aspose.Cells.SaveFormat.CSV;
                        break;

                    case CellsSaveFileFormat.Xlsx:
                        result =  Aspose.Cells.SaveFormat.Xlsx;
                        break;

                    case CellsSaveFileFormat.Xlsm:
                        result =  Aspose.Cells.SaveFormat.Xlsm;
                        break;

                    case CellsSaveFileFormat.Xltx:
                        result =  Aspose.Cells.SaveFormat.Xltx;
                        break;

                    case CellsSaveFileFormat.Xltm:
                        result =  Aspose.Cells.SaveFormat.Xltm;
                        break;

                    case CellsSaveFileFormat.Xlam:
                        result =  Aspose.Cells.SaveFormat.Xlam;
                        break;

                    case CellsSaveFileFormat.Excel97To2003:
                        result =  Aspose.Cells.SaveFormat.Excel97To2003;
                        break;

                    case CellsSaveFileFormat.Pdf:
                        result =  Aspose.Cells.SaveFormat.Pdf;
                        break;

                    case CellsSaveFileFormat.ODS:
                        result =  Aspose.Cells.SaveFormat.Ods;
                        break;

                    case CellsSaveFileFormat.Xlsb:
                        result =  Aspose.Cells.SaveFormat.Xlsb;
                        break;

                    case CellsSaveFileFormat.XPS:
                        result =  Aspose.Cells.SaveFormat.XPS;
                        break;

                    case CellsSaveFileFormat.TIFF:
                        result =  Aspose.Cells.SaveFormat.TIFF;
                        break;

                    case CellsSaveFileFormat.SVG:
                        result =  Aspose.Cells.SaveFormat.SVG;
                        break;

                    case CellsSaveFileFormat.Dif:
                        result =  Aspose.Cells.SaveFormat.Dif;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Begins with the enum name and replaces it with a fixed string for a few formats, pairs
        /// sharing one string; the result is lowercased, so Xlsx gives "xlsx".
        /// </summary>
        internal static string GetFormatName(Aspose.Cells.SaveFormat value)
        {
            string result = value.ToString();
            switch (value)
            {
                case Aspose.Cells.SaveFormat.Auto:
                    result = StringDecryptor.GetString(-2029192654);
                    break;
                case Aspose.Cells.SaveFormat.TabDelimited:
                    result = StringDecryptor.GetString(-2029192627);
                    break;
                case Aspose.Cells.SaveFormat.Html:
                    result = StringDecryptor.GetString(-2029192353);
                    break;
                case Aspose.Cells.SaveFormat.SpreadsheetML:
                case Aspose.Cells.SaveFormat.MHtml:
                    result = StringDecryptor.GetString(-2029192397);
                    break;
                case Aspose.Cells.SaveFormat.Ods:
                    result = StringDecryptor.GetString(-2029192587);
                    break;
                case Aspose.Cells.SaveFormat.Excel97To2003:
                case Aspose.Cells.SaveFormat.Unknown:
                    result = StringDecryptor.GetString(-2029192648);
                    break;
                default:
                    result = value.ToString();
                    break;
            }
            return result.ToLower();
        }
    }

    /// <summary>
    /// Search options for spreadsheets; each constructor sets DocumentPageNumber to 1 after the
    /// base constructor, so a search starts on the first sheet unless changed.
    /// </summary>
    public class CellsSearchBarcodeOptions : SearchBarcodeOptions
    {
        public CellsSearchBarcodeOptions() : base()
        {
            DocumentPageNumber = 1;
        }

        public CellsSearchBarcodeOptions(GalnoRas.Signature.Domain.BarcodeType encodeType) : base(encodeType)
        {
            DocumentPageNumber = 1;
        }

        public CellsSearchBarcodeOptions(GalnoRas.Signature.Domain.BarcodeType encodeType, string text) : base(encodeType, text)
        {
            DocumentPageNumber = 1;
        }
    }

    /// <summary>
    /// Sets the search page to 1 after the base constructor runs.
    /// </summary>
    public class CellsSearchDigitalOptions : SearchDigitalOptions
    {
        public CellsSearchDigitalOptions() : base()
        {
            DocumentPageNumber = 1;
        }
    }

    /// <summary>
    /// Each constructor sets DocumentPageNumber to 1 after the base constructor, as the barcode
    /// search options do.
    /// </summary>
    public class CellsSearchQRCodeOptions : SearchQRCodeOptions
    {
        public CellsSearchQRCodeOptions() : base()
        {
            DocumentPageNumber = 1;
        }

        public CellsSearchQRCodeOptions(GalnoRas.Signature.Domain.QRCodeType encodeType) : base(encodeType)
        {
            DocumentPageNumber = 1;
        }

        public CellsSearchQRCodeOptions(GalnoRas.Signature.Domain.QRCodeType encodeType, string text) : base(encodeType, text)
        {
            DocumentPageNumber = 1;
        }
    }

    /// <summary>
    /// Digital signature placed on a worksheet: the certificate comes from a GUID or a stream, and
    /// an optional appearance image from a GUID or a stream.
    /// </summary>
    public class CellsSignDigitalOptions : SignDigitalOptions
    {
        private GalnoRas.Signature.Domain.MeasureType _width;
        private GalnoRas.Signature.Domain.MeasureType _height;
        private GalnoRas.Signature.Domain.MeasureType _margin;
        private Padding _margins;
        private int _documentPageNumber;
        private int _top;
        private int _left;
        private int _rowNumber;
        private int _columnNumber;

        public CellsSignDigitalOptions() : base()
        {
            InitDefaults();
        }

        public CellsSignDigitalOptions(String certificateGuid) : base(certificateGuid)
        {
            InitDefaults();
        }

        public CellsSignDigitalOptions(Stream certificateStream) : base(certificateStream)
        {
            InitDefaults();
        }

        public CellsSignDigitalOptions(String certificateGuid, String appearenceImageGuid) : base(certificateGuid)
        {
            // The appearance image is set before InitDefaults, which leaves image fields alone, so
            // the value is kept.
            ImageGuid = appearenceImageGuid;
            InitDefaults();
        }

        public CellsSignDigitalOptions(String certificateGuid, Stream appearenceImageStream) : base(certificateGuid)
        {
            ImageStream = appearenceImageStream;
            InitDefaults();
        }

        public CellsSignDigitalOptions(Stream certificateStream, String appearenceImageGuid) : base(certificateStream)
        {
            ImageGuid = appearenceImageGuid;
            InitDefaults();
        }

        public CellsSignDigitalOptions(Stream certificateStream, Stream appearenceImageStream) : base(certificateStream)
        {
            ImageStream = appearenceImageStream;
            InitDefaults();
        }

        internal GalnoRas.Signature.Domain.MeasureType GetRowMeasure()
        {
            return _width;
        }

        internal void SetRowMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _width = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetColumnMeasure()
        {
            return _height;
        }

        internal void SetColumnMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _height = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetSizeMeasure()
        {
            return _margin;
        }

        internal void SetSizeMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _margin = value;
        }

        public override Padding Margin
        {
            get { return _margins; }
            set { _margins = value; }
        }

        public override int DocumentPageNumber
        {
            get { return _documentPageNumber; }
            set { _documentPageNumber = value; }
        }

        public int SheetNumber
        {
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }

        public override int Top
        {
            get { return _top; }
            set { _top = value; _rowNumber=0; }
        }

        public override int Left
        {
            get { return _left; }
            set { _left = value; _columnNumber = 0; }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { _rowNumber = value; _top = 0; }
        }

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; _left = 0; }
        }

        internal override List<int> GetPageNumbers(int pageCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, this.PagesSetup, DocumentPageNumber, pageCount);
        }

        /// <summary>
        /// Unlike the barcode and QR variants, Width and Height are not reset here; only the sheet,
        /// the position values and Margin are.
        /// </summary>
        private void InitDefaults()
        {
            SheetNumber = 1;
            ColumnNumber = 0;
            RowNumber = 0;
            this.Margin = new Padding();
        }

        /// <summary>
        /// Returns the spreadsheet image options type, so an appearance image built from these
        /// options gets sheet, row and column placement.
        /// </summary>
        internal override SignImageOptions CreateImageOptions()
        {
            return new CellsSignImageOptions();
        }

        internal void ApplyPosition(LayoutSettings Cells)
        {
            Cells.Width(RowNumber);
            Cells.Height(ColumnNumber);
        }

    }

    /// <summary>
    /// Image signature placed on a worksheet, with the same sheet alias and mutually clearing
    /// position pairs as the other spreadsheet options, plus a stretch mode reached through
    /// internal accessors.
    /// </summary>
    public class CellsSignImageOptions : SignImageOptions
    {
        private GalnoRas.Signature.Domain.MeasureType _width;
        private GalnoRas.Signature.Domain.MeasureType _height;
        private GalnoRas.Signature.Domain.MeasureType _margin;
        private StretchMode _stretchMode;
        private Padding _margins;
        private int _DocumentPageNumber;
        private int _top;
        private int _left;
        private int _rowNumber;
        private int _columnNumber;

        public CellsSignImageOptions() : base()
        {
            InitDefaults();
        }

        public CellsSignImageOptions(Stream imageStream) : base(imageStream)
        {
            InitDefaults();
        }

        public CellsSignImageOptions(String guid) : base(guid)
        {
            InitDefaults();
        }

        internal GalnoRas.Signature.Domain.MeasureType GetRowMeasure()
        {
            return _width;
        }

        internal void SetRowMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _width = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetColumnMeasure()
        {
            return _height;
        }

        internal void SetColumnMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _height = value;
        }

        internal GalnoRas.Signature.Domain.MeasureType GetSizeMeasure()
        {
            return _margin;
        }

        internal void SetSizeMeasure(GalnoRas.Signature.Domain.MeasureType value)
        {
            _margin = value;
        }

        internal StretchMode GetStretchMode()
        {
            return _stretchMode;
        }

        internal void SetStretchMode(StretchMode value)
        {
            _stretchMode = value;
        }

        public override Padding Margin
        {
            get { return _margins; }
            set { _margins = value; }
        }

        public override int DocumentPageNumber
        {
            get { return _DocumentPageNumber; }
            set { _DocumentPageNumber = value; }
        }

        public int SheetNumber
        {
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }


        /// <summary>
        /// Assigning Top zeroes RowNumber; assigning RowNumber zeroes Top.
        /// </summary>
        public override int Top
        {
            get { return _top; }
            set { _top = value; _rowNumber = 0; }
        }

        public override int Left
        {
            get { return _left; }
            set { _left = value; _columnNumber = 0; }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { _rowNumber = value;  _top = 0; }
        }

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; _left = 0; }
        }

        internal override List<int> GetPageNumbers(int pageCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, this.PagesSetup, DocumentPageNumber, pageCount);
        }

        /// <summary>
        /// Row and column are zeroed first, then Top and Left; each setter clears its partner, and
        /// every value written is 0, so all four end at 0 on sheet 1.
        /// </summary>
        private void InitDefaults()
        {
            SheetNumber = 1;
            ColumnNumber = 0;
            RowNumber = 0;
            this.Top = 0;
            this.Left = 0;
            this.Margin = new Padding();
        }

        /// <summary>
        /// Only the row and column numbers are given to the layout; the pixel position is not used
        /// here.
        /// </summary>
        internal void ApplyPosition(LayoutSettings Cells)
        {
            Cells.Width(RowNumber);
            Cells.Height(ColumnNumber);
        }
    }
}
