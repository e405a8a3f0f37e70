#pragma warning disable
namespace GalnoRas.Signature.Options
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using GalnoRas.Signature.Domain;
    using GalnoRas.Signature.Domain.Extensions;
    using Brush = GalnoRas.Signature.Domain.Extensions.Brush;

    /// <summary>
    /// Options to sign document with text
    /// </summary>
    [ComVisible(false)]
    public class TextSignOptions : SignOptions, IRectangle, IAlignment, IRotation, ITransparency
    {
        /// <summary>
        /// Zero transparency (min trasparency)
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly double MinOpacity = 0;

        /// <summary>
        /// Full transparency (max trasparency)
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly double MaxOpacity = 1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int left;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int top;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int width;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int height;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MeasureType locationMeasureType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MeasureType sizeMeasureType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StretchMode stretch;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int rotationAngle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HorizontalAlignment horizontalAlignment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VerticalAlignment verticalAlignment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Padding margin;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MeasureType marginMeasureType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double transparency;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SignatureFont font;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color foreColor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextSignatureImplementation signatureImplementation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextHorizontalAlignment textHorizontalAlignment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextVerticalAlignment textVerticalAlignment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formTextFieldTitle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FormTextFieldType formTextFieldType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextShapeType shapeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int signatureId;

        /// <summary>
        /// The constructors replace this initial border with a hidden one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Border border = new Border
        {
            Visible = true,
            Color = Color.Black,
            DashStyle = DashStyle.Solid,
            Transparency = 0,
            Weight = 1
        };

        /// <summary>
        /// The background starts transparent and has no brush. The constructor sets the same colour
        /// again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Background background = new Background
        {
            Color = transparentColor,
            Transparency = 0,
            Brush = null
        };

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool native;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ShapePosition shapePosition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Color defaultForeColor = Color.Black;

        /// <summary>
        /// This is the value that marks "no background colour" in HasBackgroundColor and the
        /// background getters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Color transparentColor = Color.Transparent;

        /// <summary>
        /// Creates the options.
        /// </summary>
        public TextSignOptions()
            : base(SignatureType.Text)
        {
            // The defaults place a 100 by 100 pixel box at (1, 1) with no page alignment.
            this.Left = 1;
            this.Top = 1;
            this.Width = 100;
            this.Height = 100;
            this.LocationMeasureType = MeasureType.Pixels;
            this.SizeMeasureType = MeasureType.Pixels;
            // None leaves the position to Left and Top rather than to the page alignment.
            this.HorizontalAlignment = HorizontalAlignment.None;
            this.VerticalAlignment = VerticalAlignment.None;
            this.Margin = new Padding();
            this.MarginMeasureType = MeasureType.Pixels;
            this.AllPages = false;
            // This goes through the helper so that a Background is created if none exists before
            // the colour is set.
            this.SetBackgroundColor(transparentColor);
            // This replaces the visible black border from the field initializer. Every instance
            // built through these constructors therefore starts with a hidden, transparent border.
            this.Border = new Border
            {
                Visible = false,
                Color = Color.Transparent
            };
            this.ForeColor = defaultForeColor;
            this.Font = new SignatureFont();
            this.Stretch = StretchMode.None;
            this.SetSignatureType(SignatureType.Text);
            // MinOpacity is zero, which means the signature is drawn fully opaque by default.
            this.Transparency = MinOpacity;
            // Native is in none of the rejection lists, so the default passes the implementation
            // check for every listed document type.
            this.SignatureImplementation = TextSignatureImplementation.Native;
            this.FormTextFieldType = FormTextFieldType.AllTextTypes;
            this.ShapeType = TextShapeType.Rectangle;
            this.TextHorizontalAlignment = TextHorizontalAlignment.Left;
            this.TextVerticalAlignment = TextVerticalAlignment.Top;
        }

        /// <summary>
        /// Creates the options with every default from the parameterless constructor and then
        /// stores the given text.
        /// </summary>
        public TextSignOptions(string text)
            : this()
        {
            // The text is assigned after this() has run, so the defaults cannot overwrite it. A
            // null or empty text is accepted here and reported only by OnReset.
            this.Text = text;
        }

        /// <summary>
        /// Unsupported implementations of text signing per document type
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<DocumentType, List<TextSignatureImplementation>> unsupportedImplementations;

        /// <summary>
        /// Static ctor.
        /// </summary>
        static TextSignOptions()
        {
            // The table lists the rejected implementations for each document type. The empty Pdf
            // list allows every implementation. Document types missing from the table are never
            // checked. Presentation, Spreadsheet and Image also reject FormField, while
            // WordProcessing accepts it.
            SetUnsupportedImplementations(new Dictionary<DocumentType, List<TextSignatureImplementation>>
            {
                { DocumentType.Pdf, new List<TextSignatureImplementation>() },
                { DocumentType.WordProcessing, new List<TextSignatureImplementation> { TextSignatureImplementation.Annotation, TextSignatureImplementation.Sticker } },
                { DocumentType.Presentation, new List<TextSignatureImplementation> { TextSignatureImplementation.Annotation, TextSignatureImplementation.Sticker, TextSignatureImplementation.FormField } },
                { DocumentType.Spreadsheet, new List<TextSignatureImplementation> { TextSignatureImplementation.Annotation, TextSignatureImplementation.Sticker, TextSignatureImplementation.FormField } },
                { DocumentType.Image, new List<TextSignatureImplementation> { TextSignatureImplementation.Annotation, TextSignatureImplementation.Sticker, TextSignatureImplementation.FormField } }
            });
        }

        /// <summary>
        /// Gets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public int Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        /// <summary>
        /// Gets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public int Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets or sets the type of the location measure.
        /// </summary>
        /// <value>
        /// The type of the location measure.
        /// </value>
        public virtual MeasureType LocationMeasureType
        {
            get { return this.locationMeasureType; }
            set { this.locationMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the size measure.
        /// </summary>
        /// <value>
        /// The type of the size measure.
        /// </value>
        public virtual MeasureType SizeMeasureType
        {
            get { return this.sizeMeasureType; }
            set { this.sizeMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the stretch mode.
        /// </summary>
        /// <value>
        /// The stretch mode.
        /// </value>
        public StretchMode Stretch
        {
            get { return this.stretch; }
            set { this.stretch = value; }
        }

        /// <summary>
        /// Gets or sets the rotation angle.
        /// The angle on which the signature will be rotated.
        /// </summary>
        /// <value>
        /// The rotation angle.
        /// </value>
        public int RotationAngle
        {
            get { return this.rotationAngle; }
            set
            {
                this.rotationAngle = value;
                // Among the setters in this class, only this one marks the options as initialized.
                this.SetInitialized(true);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// Possible horizontal alignment options.
        /// </value>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.horizontalAlignment; }
            set { this.horizontalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>
        /// Possible vertical alignment options.
        /// </value>
        public VerticalAlignment VerticalAlignment
        {
            get { return this.verticalAlignment; }
            set { this.verticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        /// <value>
        /// The margin.
        /// </value>
        public virtual Padding Margin
        {
            get { return this.margin; }
            set { this.margin = value; }
        }

        /// <summary>
        /// Gets or sets the type of the margin measure.
        /// </summary>
        /// <value>
        /// The type of the margin measure.
        /// </value>
        public virtual MeasureType MarginMeasureType
        {
            get { return this.marginMeasureType; }
            set { this.marginMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the transparency of the signature image.
        /// By default Transparency equals Zero which means that no transparency should be applied.
        /// </summary>
        /// <value>
        /// The transparency.
        /// </value>
        public double Transparency
        {
            get { return this.transparency; }
            set { this.transparency = value; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public SignatureFont Font
        {
            get { return this.font; }
            set { this.font = value; }
        }

        /// <summary>
        /// Gets the font and if null then return default font.
        /// </summary>
        internal SignatureFont GetFont()
        {
            // When Font is null, each call returns a newly created default font, and Font itself
            // stays null.
            return Font ?? SignatureFont.CreateDefault();
        }

        /// <summary>
        /// Gets or sets the fore color.
        /// </summary>
        /// <value>
        /// The fore color.
        /// </value>
        public virtual Color ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the text signature implementation.
        /// </summary>
        public TextSignatureImplementation SignatureImplementation
        {
            get { return this.signatureImplementation; }
            set { this.signatureImplementation = value; }
        }

        /// <summary>
        /// Gets or sets the text horizontal alignment.
        /// </summary>
        public TextHorizontalAlignment TextHorizontalAlignment
        {
            get { return this.textHorizontalAlignment; }
            set { this.textHorizontalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the text vertical alignment.
        /// </summary>
        public TextVerticalAlignment TextVerticalAlignment
        {
            get { return this.textVerticalAlignment; }
            set { this.textVerticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the title of the form field.
        /// </summary>
        public string FormTextFieldTitle
        {
            get { return this.formTextFieldTitle; }
            set { this.formTextFieldTitle = value; }
        }

        /// <summary>
        /// Gets or sets the type of the form text field.
        /// </summary>
        public FormTextFieldType FormTextFieldType
        {
            get { return this.formTextFieldType; }
            set { this.formTextFieldType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the shape.
        /// </summary>
        /// <value>
        /// The type of the shape.
        /// </value>
        public TextShapeType ShapeType
        {
            get { return this.shapeType; }
            set { this.shapeType = value; }
        }

        /// <summary>
        /// Gets or sets the identifier of the text signature.
        /// </summary>
        public int SignatureID
        {
            get { return this.signatureId; }
            set { this.signatureId = value; }
        }

        /// <summary>
        /// Gets or sets the border.
        /// </summary>
        public Border Border
        {
            get { return this.border; }
            set { this.border = value; }
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        public Background Background
        {
            get { return this.background; }
            set { this.background = value; }
        }

        internal Color GetBackgroundColor()
        {
            // A null Background reads as transparent. This matches HasBackgroundColor returning
            // false for it.
            if (this.Background == null) return transparentColor;
            return this.Background.Color;
        }

        internal void SetBackgroundColor(Color value)
        {
            // Setting one background member on a null Background first creates one, so the getters
            // return the stored value afterwards.
            if (this.Background == null)
            {
                this.Background = new Background();
            }

            this.Background.Color = value;
        }

        internal double GetBackgroundTransparency()
        {
            // A missing background reports zero transparency, which means opaque.
            if (this.Background == null) return 0;
            return this.Background.Transparency;
        }

        internal void SetBackgroundTransparency(double value)
        {
            if (this.Background == null)
            {
                this.Background = new Background();
            }

            this.Background.Transparency = value;
        }

        internal Brush GetBackgroundBrush()
        {
            // A missing background means there is no brush.
            if (this.Background == null) return null;
            return this.Background.Brush;
        }

        internal void SetBackgroundBrush(Brush value)
        {
            if (this.Background == null)
            {
                this.Background = new Background();
            }

            this.Background.Brush = value;
        }

        internal bool HasBackgroundColor()
        {
            // Only the exact value Color.Transparent counts as no background colour.
            // System.Drawing.Color equality also compares known-colour identity, so a fully
            // transparent colour built with Color.FromArgb still counts as having a background
            // colour.
            return this.Background != null && this.Background.Color != transparentColor;
        }

        /// <summary>
        /// Gets or sets a value indicating whether use native text or image.
        /// </summary>
        public bool Native
        {
            get { return this.native; }
            set { this.native = value; }
        }

        /// <summary>
        /// Gets or sets a ShapePosition, where the signature should be created
        /// </summary>
        public ShapePosition ShapePosition
        {
            get { return this.shapePosition; }
            set { this.shapePosition = value; }
        }

        internal override TransparentSignatureRenderer CreateStreamFactory()
        {
            return new DefaultSignatureRenderer();
        }

        internal override void OnReset()
        {
            // A null or empty Text is reported through the missing-text validation key.
            // Whitespace-only text passes this check.
            if (string.IsNullOrEmpty(this.Text))
            {
                this.FormatText("GALNORAS.SIGNATURE.OPTIONS.VALIDATION.TEXTISMISSING", Array.Empty<string>());
            }

            // check text implementation for document types
            if (this.DocumentType != DocumentType.Unknown && GetUnsupportedImplementations().ContainsKey(this.DocumentType))
            {
                var unsupportedList = GetUnsupportedImplementations()[this.DocumentType];
                // A null list for a listed type is treated as having no restrictions.
                if (unsupportedList != null)
                {
                    if (unsupportedList.Contains(this.SignatureImplementation))
                    {
                        // The rejected implementation's name is passed as the message argument.
                        this.FormatText("GALNORAS.SIGNATURE.OPTIONS.VALIDATION.UNSUPPORTEDTEXTIMPLEMENTATION", new[] { this.SignatureImplementation.ToString() });
                    }
                }
            }
        }

        internal Color GetBorderColor()
        {
            // A missing border reads as transparent with zero weight and zero transparency. This
            // matches the hidden border set by the constructors.
            if (this.Border == null) return Color.Transparent;
            return this.Border.Color;
        }

        internal void SetBorderColor(Color color)
        {
            // The border is created on demand, so setting its colour, weight or transparency never
            // fails on a null Border.
            this.Border = this.Border ?? new Border();
            this.Border.Color = color;
        }

        /// <summary>
        /// Gets the border weight.
        /// </summary>
        internal double GetBorderWeight()
        {
            if (this.Border == null) return 0;
            return this.Border.Weight;
        }

        /// <summary>
        /// Sets the border weight.
        /// </summary>
        internal void SetBorderWeight(double weight)
        {
            this.Border = this.Border ?? new Border();
            this.Border.Weight = weight;
        }

        internal double GetBorderTransparency()
        {
            if (this.Border == null) return 0;
            return this.Border.Transparency;
        }

        internal void SetBorderTransparency(double value)
        {
            this.Border = this.Border ?? new Border();
            this.Border.Transparency = value;
        }

        internal bool IsHorizontallyAligned()
        {
            // This uses the alignment properties of these options, as seen through the IAlignment
            // interface.
            return AlignmentMapper.HasHorizontalAlignment(this);
        }

        internal bool IsVerticallyAligned()
        {
            return AlignmentMapper.HasVerticalAlignment(this);
        }

        internal override LineStyle2 GetLineStyle()
        {
            // The line style is built on the first call and then reused. Changes to Border made
            // after that first call are not reflected in the returned style.
            if (this.layout == null)
            {
                this.layout = new LineStyle2();
                var border = this.GetBorder();
                // Only a visible border adds its style. The constructors set a hidden border, so a
                // new instance gets a plain line style until Border.Visible is set to true.
                if (border != null && border.Visible)
                {
                    TransparentSignatureRenderer.ApplyBorderStyle(border, this.layout);
                }
            }

            return this.layout;
        }

        internal override Border GetBorder()
        {
            // This class's own Border takes precedence; the base border is used only when Border
            // is null.
            if (this.Border != null) return this.Border;

            return base.GetBorder();
        }

        /// <summary>
        /// Gets the validated transparency value.
        /// </summary>
        /// <returns>
        /// returns valid transparency value
        /// </returns>
        internal double GetClampedTransparency()
        {
            // The value is clamped to [MinOpacity, MaxOpacity]. For example, -0.5 becomes 0, 1.3
            // becomes 1, and 0.4 stays 0.4. The stored Transparency itself is left unchanged.
            var transparency = this.Transparency;
            transparency = transparency < MinOpacity ? MinOpacity : transparency;
            transparency = transparency > MaxOpacity ? MaxOpacity : transparency;
            return transparency;
        }

        /// <summary>
        /// Final conversion to a text signature
        /// </summary>
        /// <returns>Text signature</returns>
        internal override BaseSignature CreateSignature()
        {
            BaseSignature signature = null;

            // The Image implementation produces an ImageSignature. This method attaches no text to
            // it; only the other branch stores Text and the implementation.
            if (this.SignatureImplementation == TextSignatureImplementation.Image)
            {
                signature = new ImageSignature(Guid.NewGuid().ToString())
                {
                    IsSignature = true
                };
                signature.SetDeleted(false);
            }
            else
            {
                var textSignature = new TextSignature();
                // A new GUID is generated on every call, so two signatures created from the same
                // options always get different identifiers.
                textSignature.SetSignatureId(Guid.NewGuid().ToString());
                textSignature.IsSignature = true;
                textSignature.SetDeleted(false);
                textSignature.SetTextAndImplementation(this.Text, this.SignatureImplementation);
                signature = textSignature;
            }

            // Bounds take the raw Left, Top, Width and Height values, whatever the measure types
            // are. With the defaults this gives (1, 1, 100, 100).
            signature.ApplyBounds(this.Left, this.Top, this.Width, this.Height);
            return signature;
        }

        /// <summary>
        /// Gets unsupported implementations of text signing.
        /// </summary>
        /// <returns>
        /// A dictionary of unsupported text signing implementations per document type.
        /// </returns>
        private static Dictionary<DocumentType, List<TextSignatureImplementation>> GetUnsupportedImplementations()
        {
            return unsupportedImplementations;
        }

        /// <summary>
        /// Sets unsupported implementations of text signing.
        /// </summary>
        /// <param name="value">
        /// A dictionary of unsupported text signing implementations per document type.
        /// </param>
        private static void SetUnsupportedImplementations(Dictionary<DocumentType, List<TextSignatureImplementation>> value)
        {
            unsupportedImplementations = value;
        }
    }
}
