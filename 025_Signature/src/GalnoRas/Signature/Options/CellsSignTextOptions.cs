using System.Collections.Generic;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    using System.Drawing;

    /// <summary>
    /// Class to sign a Cells document with Text.
    /// </summary>
    public class CellsSignTextOptions : SignTextOptions, Domain.IOpacity, Domain.ITextAlignment
    {
        /// <summary>
        /// Position is held either as pixel offsets (Top/Left) or as a cell address
        /// (RowNumber/ColumnNumber). On each axis the setters keep only the one set last by zeroing
        /// the other.
        /// </summary>
        private MeasureType positionMeasureType;
        private MeasureType sizeMeasureType;
        private MeasureType marginMeasureType;
        private Domain.Padding margin;
        private int worksheetNumber;
        private int topIndex;
        private int leftIndex;
        private int rowIndex;
        private int columnIndex;
        private bool borderVisiblity;
        private Domain.DashStyle borderDashStyle;
        private double borderTransparency;
        private double borderWeight;
        private double backgroundTransparency;
        private CellsTextSignatureImplementation signatureImplementation;
        private CellsTextShapeType shapeType;
        private Domain.Extensions.Brush backgroundBrushStyle;
        private Domain.TextHorizontalAlignment textHorizontalAlignment;
        private Domain.TextVerticalAlignment textVerticalAlignment;

        /// <summary>
        /// Default background transparency value
        /// </summary>
        internal static readonly double DefaultBackgroundTransparency;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsSignTextOptions" /> class.
        /// </summary>
        public CellsSignTextOptions()
        {
            // Runs after the base constructor, so sheet, size, border and alignment values set
            // there are replaced by these defaults.
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsSignTextOptions" /> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public CellsSignTextOptions(string text)
            : base(text)
        {
            // The text goes to the base constructor first; InitializeDefaults does not touch the
            // text, so it is kept.
            InitializeDefaults();
        }
        
        /// <summary>
        /// Gets the position measure type.
        /// </summary>
        /// <returns></returns>
        internal MeasureType GetPositionUnit()
        {
            return positionMeasureType;
        }

        /// <summary>
        /// Sets the position measure type.
        /// </summary>
        /// <param name="positionMeasureType">Position measure type.</param>
        internal void SetPositionUnit(MeasureType positionMeasureType)
        {
            this.positionMeasureType = positionMeasureType;
        }

        /// <summary>
        /// Gets the size measure type.
        /// </summary>
        /// <returns></returns>
        internal MeasureType GetSizeUnit()
        {
            return sizeMeasureType;
        }

        /// <summary>
        /// Sets the size measure type.
        /// </summary>
        /// <param name="sizeMeasureType">Size measure type.</param>
        internal void SetSizeUnit(MeasureType sizeMeasureType)
        {
            this.sizeMeasureType = sizeMeasureType;
        }

        /// <summary>
        /// Gets the margin measure type.
        /// </summary>
        /// <returns></returns>
        internal MeasureType GetMarginUnit()
        {
            return marginMeasureType;
        }

        /// <summary>
        /// Sets the margin measure type.
        /// </summary>
        /// <param name="marginMeasureType">Margin measure type.</param>
        internal void SetMarginUnit(MeasureType marginMeasureType)
        {
            this.marginMeasureType = marginMeasureType;
        }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        /// <value>
        /// Indents array (in pixels)
        /// </value>
        public override Domain.Padding Margin
        {
            get { return margin; }
            set
            {
                margin = value;
            }
        }

        /// <summary>
        /// Gets or sets the worksheet number.
        /// </summary>
        public override int DocumentPageNumber
        {
            get { return worksheetNumber; }
            set { worksheetNumber = value; }
        }

        /// <summary>
        /// The worksheet number
        /// </summary>
        public int SheetNumber
        {
            // Alias of DocumentPageNumber: both read and write the same worksheet number.
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }

        /// <summary>
        /// Top 
        /// </summary>
        public override int Top
        {
            get
            {
                return topIndex;
            }
            set
            {
                // A pixel Top drops any row placement; setting RowNumber later switches back to
                // cell mode.
                topIndex = value;
                rowIndex = 0;
            }
        }

        /// <summary>
        /// Left 
        /// </summary>
        public override int Left
        {
            get
            {
                return leftIndex;
            }
            set
            {
                // A pixel Left drops any column placement; setting ColumnNumber later switches
                // back to cell mode.
                leftIndex = value;
                columnIndex = 0;
            }
        }

        /// <summary>
        /// The Cell Row number
        /// </summary>
        public int RowNumber
        {
            get
            {
                return rowIndex;
            }
            set
            {
                // A row placement drops the pixel Top, so only one vertical position is ever
                // stored.
                rowIndex = value;
                topIndex = 0;
            }
        }

        /// <summary>
        /// The Cell Column number
        /// </summary>
        public int ColumnNumber
        {
            get
            {
                return columnIndex;
            }
            set
            {
                // A column placement drops the pixel Left, so only one horizontal position is ever
                // stored.
                columnIndex = value;
                leftIndex = 0;
            }
        }

        /// <summary>
        /// Border visiblity (visible by default)
        /// </summary>
        public bool BorderVisiblity
        {
            get { return borderVisiblity; }
            set
            {
                borderVisiblity = value;
            }
        }

        /// <summary>
        /// Gets the border style.
        /// </summary>
        /// <value>
        /// The border dash style.
        /// </value>
        public Domain.DashStyle BorderDashStyle
        {
            get { return borderDashStyle; }
            set
            {
                borderDashStyle = value;
            }
        }

        /// <summary>
        /// Gets transparent border value.
        /// </summary>
        /// <value>
        /// The border transparency.
        /// </value>
        public double BorderTransparency
        {
            get
            {
                return this.borderTransparency;
            }
            set
            {
                this.borderTransparency = value;
            }
        }

        /// <summary>
        /// Gets the border weight value.
        /// </summary>
        /// <value>
        /// The border weight.
        /// </value>
        public double BorderWeight
        {
            get { return borderWeight; }
            set
            {
                borderWeight = value;
            }
        }

        /// <summary>
        /// Gets the transparent value.
        /// </summary>
        public double BackgroundTransparency
        {
            get { return backgroundTransparency; }
            set { backgroundTransparency = value; }
        }

        /// <summary>
        /// Gets the signature method ID.
        /// </summary>
        /// <value>
        /// The signature method.
        /// </value>
        public CellsTextSignatureImplementation SignatureImplementation
        {
            get { return signatureImplementation; }
            set { signatureImplementation = value; }
        }

        /// <summary>
        /// Gets the type of the shape to draw.
        /// </summary>
        /// <value>
        /// The type of the shape.
        /// </value>
        public CellsTextShapeType ShapeType
        {
            get { return shapeType; }
            set { shapeType = value; }
        }

        /// <summary>
        /// Background brush Style
        /// </summary>
        public override Domain.Extensions.Brush BackgroundBrushStyle
        {
            get { return backgroundBrushStyle; }
            set { backgroundBrushStyle = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        public Domain.TextHorizontalAlignment TextHorizontalAlignment
        {
            get { return textHorizontalAlignment; }
            set { textHorizontalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>
        /// The vertical alignment.
        /// </value>
        public Domain.TextVerticalAlignment TextVerticalAlignment
        {
            get { return textVerticalAlignment; }
            set { textVerticalAlignment = value; }
        }

        /// <summary>
        /// Gets the pages list.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        internal override List<int> GetPageNumbers(int count)
        {
            // The worksheet number stands in for the page number, and count is the number of
            // sheets to resolve against.
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, count);
        }

        /// <summary>
        /// Initializes the options
        /// </summary>
        internal void InitializeDefaults()
        {
            // Goes through DocumentPageNumber, so the worksheet field starts at 1.
            SheetNumber = 1;
            // Setting ColumnNumber and RowNumber to zero also zeroes Left and Top, so a new
            // instance starts with every position at zero.
            ColumnNumber = 0;
            RowNumber = 0;
            Height = 100;
            Width = 100;
            BorderTransparency = 0D;
            BorderWeight = 1D;
            BorderDashStyle = Domain.DashStyle.Solid;
            BorderColor = Color.Black;
            BackgroundColor = Color.Transparent;
            BackgroundTransparency = DefaultBackgroundTransparency;
            BorderVisiblity = true;
            SignatureImplementation = CellsTextSignatureImplementation.TextStamp;
            Margin = new Domain.Padding();
            ShapeType = CellsTextShapeType.Rectangle;
            TextHorizontalAlignment = TextHorizontalAlignment.Left;
            TextVerticalAlignment = TextVerticalAlignment.Top;
        }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        /// <value>
        /// The opacity.
        /// </value>
        public double Opacity
        {
            get
            {
                // Opacity is not stored; it mirrors BackgroundTransparency. For example,
                // transparency 0.3 reads as opacity 0.7, and setting opacity 0.8 stores 0.2.
                // Neither side is clamped, so values outside 0..1 pass straight through.
                return 1 - BackgroundTransparency;
            }
            set
            {
                BackgroundTransparency = 1 - value;
            }
        }

        /// <summary>
        /// Get Text Border.
        /// </summary>
        /// <returns>
        /// Returns Text Border
        /// </returns>
        internal override LineStyle GetRenderData()
        {
            // Built on the first call and cached. Border changes made afterwards are not seen
            // while renderData stays set.
            if (renderData == null)
            {
                renderData = new LineStyle();
                // With the border hidden, an empty LineStyle is returned and cached.
                if (BorderVisiblity)
                {
                    // An image appearance replaces BorderColor, BorderDashStyle and BorderWeight
                    // entirely.
                    if (Appearance != null && Appearance is ImageAppearance)
                    {
                        ImageConverter.ConvertToTextBorder(Appearance as ImageAppearance, renderData);
                    }
                    else
                    {
                        renderData.SetColor(BorderColor);
                        renderData.SetDashPattern(DashPatternProvider.GetDashArray(BorderDashStyle));
                        // The cast truncates the weight: 1.9 becomes 1, and 0.5 becomes 0.
                        renderData.SetWidth((int)BorderWeight);
                    }
                }
            }
            return renderData;
        }

        internal void WriteCellAddress(LayoutSettings settings)
        {
            settings.Width = RowNumber;
            settings.Height = ColumnNumber;
        }
    }
}
