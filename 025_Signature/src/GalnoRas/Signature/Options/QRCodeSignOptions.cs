using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using System;
using System.Drawing;
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents QRCode signature options.
    /// </summary>
    public abstract class QRCodeSignOptions : SignTextOptions, IOpacity
    {
        #region Private Variables
        QRCodeType encodeType;
        Color foreColor;
        Color borderColor;
        Color backgroundColor;
        Domain.Extensions.Brush backgroundBrushStyle;
        bool borderVisiblity;
        DashStyle borderDashStyle;
        double borderWeight;
        double opacity;
        Padding innerMargins;
        CodeTextAlignment codeTextAlignment;
        object data;
        IDataEncryption dataEncryption;
        
        SignatureStreamBase logoHolder;
        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of signature QRCode class.
        /// </summary>
        protected QRCodeSignOptions()
        {
            // Runs after the base constructor, so these defaults replace any value the base class
            // set through the overridden color properties.
            this.ApplyDefaults();
        }

        /// <summary>
        /// Create new instance of signature QRCode class.
        /// </summary>
        public QRCodeSignOptions(string text) : base(text)
        {
            this.ApplyDefaults();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates and used for setting encoding type for QRCode signature.
        /// </summary>
        public QRCodeType EncodeType
        {
            get { return this.encodeType; }
            set { this.encodeType = value; }
        }

        /// <summary>
        /// Gets or sets color of forecolor of a QRCode signature.
        /// </summary>
        public override Color ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }

        /// <summary>
        /// Gets or sets border color of a QRCode signature box.
        /// </summary>
        public override Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }

        /// <summary>
        /// Gets or sets background color of a QRCode signature box.
        /// </summary>
        public override Color BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets backgraound fill style of barcode signature box.
        /// Background fill style override color and image fill styles.
        /// </summary>
        public override Domain.Extensions.Brush BackgroundBrushStyle
        {
            get { return this.backgroundBrushStyle; }
            set { this.backgroundBrushStyle = value; }
        }

        /// <summary>
        /// Gets or sets border visiblity of QRCode signature box.
        /// </summary>
        public bool BorderVisiblity
        {
            get { return this.borderVisiblity; }
            set { this.borderVisiblity = value; }
        }

        /// <summary>
        /// Gets or sets Dash type of byte signature box.
        /// </summary>
        public DashStyle BorderDashStyle
        {
            get { return this.borderDashStyle; }
            set { this.borderDashStyle = value; }
        }

        /// <summary>
        /// Gets or sets weight of byte signature box.
        /// </summary>
        public double BorderWeight
        {
            get { return this.borderWeight; }
            set { this.borderWeight = value; }
        }

        /// <summary>
        /// Gets or Sets Qrcode signature opacity black/white backColor
        /// </summary>
        public double Opacity
        {
            get { return this.opacity; }
            set { this.opacity = value; }
        }

        /// <summary>
        ///  Gets or sets Top, Left, Bottom, Right inner margin of qrcode signature barcode image only in bound box.
        /// </summary>
        public Padding InnerMargins
        {
            get { return this.innerMargins; }
            set { this.innerMargins = value; }
        }

        /// <summary>
        /// Get or sets the Codetext alignment of a QRcode signature. Default is None.
        /// <code> Example:  CodeTextAlignment = CodeTextAlignment.BottomCenter; </code>
        /// </summary>
        public CodeTextAlignment CodeTextAlignment
        {
            get { return this.codeTextAlignment; }
            set { this.codeTextAlignment = value; }
        }

        /// <summary>
        /// Gets or sets guid of a image logo.
        /// </summary>
        public string LogoGuid
        {
            // Reading the logo path or stream creates an empty holder on first access, so after
            // any get GetLogoHolder no longer returns null.
            get { return this.EnsureLogoHolder().GetFilePath(); }
            set { this.EnsureLogoHolder().SetFilePath(value); }
        }

        /// <summary>
        /// Gets or sets stream image of a logo.
        /// </summary>
        public Stream LogoStream
        {
            get { return this.EnsureLogoHolder().GetInputStream(); }
            set { this.EnsureLogoHolder().SetInputStream(value); }
        }

        /// <summary>
        /// Gets or sets data of a QR Code.
        /// </summary>
        public object Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        /// <summary>
        /// Gets or sets Zip encryption file for extra security.
        /// </summary>
        public IDataEncryption DataEncryption
        {
            get { return dataEncryption; }
            set { dataEncryption = value; }
        }

        /// <summary>
        /// Creates the renderer for the signature.
        /// </summary>
        /// <returns></returns>
        internal override ImageConverter CreateState()
        {
            return new BarcodeStampRenderer();
        }

        /// <summary>
        /// Validate QRCode data
        /// </summary>
        internal override void ValidateOptions()
        {
            // Either Text or Data must be supplied. A non-null Data allows empty Text, because
            // GetCodeText uses Data first.
            if (string.IsNullOrEmpty(this.Text) && this.Data == null)
            {
                this.ThrowError("You must provide data for signature.", new string[0]);
            }
            // EncodeType is checked here because the next line calls into it.
            if (this.EncodeType == null)
            {
                this.ThrowError("You must provide QrEncode Type for signature.", new string[0]);
            }
            // The chosen QR type may adjust these options. It runs only after both checks above
            // have passed.
            EncodeType.ApplySignOptions(this);
        }

        /// <summary>
        /// Set border properties of QRecode
        /// </summary>
        /// <returns></returns>
        internal override LineStyle GetRenderData()
        {
            // The border style is built once and cached in renderData. Later changes to the border
            // properties do not reach it while the cached value exists.
            if (this.renderData == null)
            {
                this.renderData = new LineStyle();
                // With the border hidden, the cached LineStyle keeps its defaults.
                if (this.BorderVisiblity)
                {
                    // An image appearance supplies its own border. Otherwise color, dash and
                    // weight come from these options.
                    if (this.Appearance != null && this.Appearance is ImageAppearance)
                    {
                        ImageConverter.SetBorder(this.Appearance as ImageAppearance, this.renderData);
                    }
                    else
                    {
                        this.renderData.SetColor(this.BorderColor);
                        this.renderData.SetDashPattern(DashPatternProvider.GetDashArray(this.BorderDashStyle));
                        // The weight is truncated to whole units, e.g. 1.8 becomes 1.
                        this.renderData.SetWidth((int)this.BorderWeight);
                    }
                }
            }
            return this.renderData;
        }

        /// <summary>
        /// Initialize default QRCode signature properties
        /// </summary>
        internal void ApplyDefaults()
        {
            // Defaults are QR encoding, full opacity, no inner margins, no code text, transparent
            // border, and the shared text colors.
            this.EncodeType = QRCodeTypes.QR;
            this.Opacity = 1;
            this.InnerMargins = null;
            this.CodeTextAlignment = CodeTextAlignment.None;
            this.BackgroundColor = SignTextOptions.DefaultBackgroundColor;
            this.BorderColor = Color.Transparent;
            this.ForeColor = SignTextOptions.DefaultForeColor;
        }

        /// <summary>
        /// Gets the logo holder.
        /// </summary>
        /// <returns></returns>
        internal SignatureStreamBase GetLogoHolder()
        {
            return this.logoHolder;
        }

        /// <summary>
        /// Sets the logo holder.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetLogoHolder(SignatureStreamBase value)
        {
            this.logoHolder = value;
        }

        /// <summary>
        /// Gets the logo holder, creating it when missing.
        /// </summary>
        /// <returns></returns>
        internal SignatureStreamBase EnsureLogoHolder()
        {
            // The holder is created lazily so LogoGuid and LogoStream always have something to
            // write into.
            if (this.GetLogoHolder() == null)
            {
                this.SetLogoHolder(new SignatureStreamBase());
            }
            return this.GetLogoHolder();
        }

        /// <summary>
        /// Builds the barcode settings used to render the QR code.
        /// </summary>
        internal BarcodeSettings BuildBarcodeImage()
        {
            var settings = new BarcodeSettings();
            // Border visibility and weight are handed over as the settings' enabled flag and
            // scale.
            settings.SetEnabled(BorderVisiblity);
            settings.SetScale(BorderWeight);
            // Rendering is at 288 by 288 in graphics mode, and the code text uses the same color
            // as the bars.
            settings.SetBuilder(new Aspose.BarCode.BarCodeBuilder()
            {
                EncodeType = this.EncodeType.GetEncodeType(),
                CodeText = GetCodeText(),
                ForeColor = this.ForeColor,
                CodeTextColor = this.ForeColor,
                CodeLocation = BarcodeHelpers.ToCodeLocation(this.CodeTextAlignment),
                Resolution = new Aspose.BarCode.Resolution(288, 288, Aspose.BarCode.ResolutionMode.Graphics)
            });
            // Background and margins are applied after the builder is set, because both write into
            // that builder.
            SignFillHelper.ApplyQrCodeBackground(settings.GetBuilder(), this);
            BarcodeHelpers.ApplyMargins(InnerMargins, settings.GetBuilder());
            // This can be null when no logo was ever touched, because GetLogoHolder does not
            // create a holder.
            settings.SetEncoder(GetLogoHolder());

            return settings;
        }

        internal string GetCodeText()
        {
            string textValue = this.Text;
            // Data takes priority over Text. Both paths go through DataDecoder with the same
            // DataEncryption.
            if (this.Data != null)
            {
                textValue = DataDecoder.ConvertToString(this.Data, DataEncryption);
            }
            else
            {
                textValue = DataDecoder.ConvertToString(this.Text, DataEncryption);
            }
            return textValue;
        }
        #endregion
    }
}
