/*
 * Holds the options for drawing a barcode signature and converts them into a rendering state and a
 * signature record. Constructors run InitializeDefaults, which sets the QR type, zero size and the
 * default fore color. BuildImageOptions builds a barcode writer from either a complex data source
 * or the encoded Data or Text, then applies colors, caption placement, fill, padding and an
 * optional logo. OnReset checks the text, data and encode type, then passes the options to the
 * encode type. CreateSignature produces the record with a new id and the current bounds.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.BarCode.Generation;
using System.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using QrCodeSignature = GalnoRas.Signature.Domain.QrCodeSignature;

namespace GalnoRas.Signature.Options
{
    [ComVisible(false)]
    public class QrCodeSignOptions : TextSignOptions
    {
        private DocumentSource2 logoSource;

        public QrCodeSignOptions()
        {
            InitializeDefaults();
        }

        public QrCodeSignOptions(string text) : base(text)
        {
            InitializeDefaults();
        }

        public QrCodeSignOptions(string text, QrCodeType encodeType) : base(text)
        {
            // InitializeDefaults sets EncodeType to QR, so it has to run before the argument is
            // assigned, or the caller's type would be replaced.
            InitializeDefaults();

            Text = text;
            EncodeType = encodeType;
        }

        public QrCodeType EncodeType { get; set; }
        public override Color ForeColor { get; set; }
        public Padding InnerMargins { get; set; }
        public CodeTextAlignment CodeTextAlignment { get; set; }
        /// <summary>
        /// LogoFilePath and LogoStream share one lazily created source, so reading either getter
        /// creates it as a side effect.
        /// </summary>
        public string LogoFilePath
        {
            get => EnsureLogoSource().GetFilePath();
            set => EnsureLogoSource().SetFilePath(value);
        }
        public Stream LogoStream
        {
            get => EnsureLogoSource().GetContentStream();
            set => EnsureLogoSource().SetContentStream(value);
        }
        public object Data { get; set; }
        public IDataEncryption DataEncryption { get; set; }
        public bool ReturnContent { get; set; }
        public FileType ReturnContentType { get; set; }

        internal override TransparentSignatureRenderer CreateStreamFactory()
        {
            return new PreviewSignatureRenderer();
        }

        internal override void OnReset()
        {
            if (string.IsNullOrEmpty(Text) && Data == null)
            {
                // Either Text or Data must be present.
                FormatText("GALNORAS.SIGNATURE.QRCODE.VALIDATION.TEXTDATAISMISSING", Array.Empty<string>());
            }

            if (EncodeType == null)
            {
                FormatText("GALNORAS.SIGNATURE.QRCODE.VALIDATION.NOENCODETYPE", Array.Empty<string>());
            }

            // The encode type is given the options last, so it can adjust settings after the
            // checks.
            EncodeType.ApplySignOptions(this);
        }

        internal void InitializeDefaults()
        {
            EncodeType = QrCodeTypes.QR;
            Transparency = 0;
            InnerMargins = null;
            CodeTextAlignment = CodeTextAlignment.None;
            ForeColor = DefaultForeColor;
            SetSignatureType(SignatureType.QrCode);
            Width = 0;
            Height = 0;
        }

        internal DocumentSource2 GetLogoSource()
        {
            return logoSource;
        }

        internal void SetLogoSource(DocumentSource2 source)
        {
            logoSource = source;
        }

        internal DocumentSource2 EnsureLogoSource()
        {
            if (GetLogoSource() == null)
            {
                SetLogoSource(new DocumentSource2());
            }

            return GetLogoSource();
        }
        
        /// <summary>
        /// A null Border gives a disabled state with scale 0; otherwise Border.Visible and
        /// Border.Weight are used. The resolution is fixed at 288, and padding is applied after the
        /// fill.
        /// </summary>
        internal ImageState BuildImageOptions()
        {
            var imageState = new ImageState();
            imageState.Enabled(Border != null ? Border.Visible : false);
            imageState.Scale(Border != null ? Border.Weight : 0d);
            imageState.Palette(BarcodeImage);

            // One ForeColor is copied into both the bar color and the caption color.
            imageState.Palette().Parameters().Barcode.BarColor = DrawingCopyExtensions.CopyColor(ForeColor);
            imageState.Palette().Parameters().Barcode.CodeTextParameters.Color = DrawingCopyExtensions.CopyColor(ForeColor);
            imageState.Palette().Parameters().Barcode.CodeTextParameters.Location = BarcodeHelper.ToCodeLocation(CodeTextAlignment);
            imageState.Palette().Parameters().Resolution = 288f;
            SignFillApplier.ApplyQrCodeFill(imageState.Palette(), this);
            BarcodeHelper.ApplyPadding(InnerMargins, imageState.Palette());

            // The logo source stays null unless a logo property was read or written first.
            imageState.Filter(GetLogoSource());

            return imageState;
        }

        /// <summary>
        /// Data that implements IComplexBarcodeSource wins over EncodeType and Text; otherwise the
        /// writer gets the encode type's symbology and the result of GetEncodedData.
        /// </summary>
        private IImageExporter BarcodeImage
        {
            get
            {
                IImageExporter barCodeImage;

                if (Data is IComplexBarcodeSource complexSource)
                {
                    barCodeImage = new ComplexBarcodeWriter(complexSource);
                }
                else
                {
                    barCodeImage = new BarcodeImageWriter(EncodeType.GetEncodeType(), GetEncodedData());
                }

                TypeCache<StructInstantiator>.GetOrCreate().Notify(barCodeImage.Settings());
                
                // GS1 composite codes get a fixed Code128 linear part, an automatic 2D part, a 3.0
                // PDF417 aspect ratio and a 3-pixel module width.
                if (EncodeType.GetEncodeType() == EncodeTypes.GS1CompositeBar)
                {
                    barCodeImage.Parameters().Barcode.GS1CompositeBar.LinearComponentType = EncodeTypes.GS1Code128;
                    barCodeImage.Parameters().Barcode.GS1CompositeBar.TwoDComponentType = TwoDComponentType.Auto;
                    barCodeImage.Parameters().Barcode.Pdf417.AspectRatio = 3.0f;
                    barCodeImage.Parameters().Barcode.XDimension.Pixels = 3.0f;
                }

                return barCodeImage;
            }
        }

        internal string GetEncodedData()
        {
            // Data has priority: it is serialized, while Text is decoded only when Data is null,
            // and both paths use DataEncryption.
            return Data != null ? SerializationHelper.SerializeValue(Data, DataEncryption) : SerializationHelper.DecodeValue(Text, DataEncryption);
        }

        internal override BaseSignature CreateSignature()
        {
            // Only Text is recorded here, even when the barcode was drawn from Data, and each call
            // gets a new GUID as its id.
            var qrCode = new QrCodeSignature(EncodeType, Text);
            qrCode.SetSignatureId(Guid.NewGuid().ToString());
            qrCode.Left = Left;
            qrCode.Top = Top;
            qrCode.Width = Width;
            qrCode.Height = Height;
            qrCode.IsSignature = true;
            qrCode.SetDeleted(false);
            return qrCode;
        }
    }
}
