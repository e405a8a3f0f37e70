namespace GalnoRas.Signature.Options
{
    using System.Collections.Generic;
    using GalnoRas.Signature.Domain;

    /// <summary>
    /// The StampSignOptions class is used to sign a Excel page with a stamp that contains picture and text.
    /// </summary>
    public class CellsStampSignOptions : StampSignOptions
    {
        #region Field declaration

        /// <summary>
        /// Same split placement as the text options: pixel Top/Left or cell RowNumber/ColumnNumber,
        /// with the setter used last winning on each axis.
        /// </summary>
        private MeasureType positionMeasureType;
        private MeasureType sizeMeasureType;
        private MeasureType marginMeasureType;
        private Padding margin;
        private int workSheetNumber;
        private int topIndex;
        private int leftIndex;
        private int rowIndex;
        private int columnIndex;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsStampSignOptions" /> class.
        /// </summary>
        public CellsStampSignOptions()
        {
            // Runs after the base constructor, so sheet, cell and margin values set there are
            // replaced.
            Initialize();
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
        public override Padding Margin
        {
            get
            {
                return margin;
            }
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
            get { return workSheetNumber; }
            set { workSheetNumber = value; }
        }

        /// <summary>
        /// The worksheet number
        /// </summary>
        public int SheetNumber
        {
            // Alias of DocumentPageNumber: both share the worksheet field.
            get { return DocumentPageNumber; }
            set { DocumentPageNumber = value; }
        }

        /// <summary>
        /// Top 
        /// </summary>
        public override int Top
        {
            get { return topIndex; }
            set
            {
                // A pixel Top clears the row placement.
                topIndex = value;
                rowIndex = 0;
            }
        }

        /// <summary>
        /// Left 
        /// </summary>
        public override int Left
        {
            get { return leftIndex; }
            set
            {
                // A pixel Left clears the column placement.
                leftIndex = value;
                columnIndex = 0;
            }
        }
        
        /// <summary>
        /// The Cell Row number
        /// </summary>
        public int RowNumber
        {
            get { return rowIndex; }
            set
            {
                // A row placement clears the pixel Top.
                rowIndex = value;
                topIndex = 0;
            }
        }
        
        /// <summary>
        /// The Cell Column number
        /// </summary>
        public int ColumnNumber
        {
            get { return columnIndex; }
            set
            {
                // A column placement clears the pixel Left.
                columnIndex = value;
                leftIndex = 0;
            }
        }

        /// <summary>
        /// Gets the pages list.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        internal override List<int> GetPageNumbers(int count)
        {
            // The worksheet number stands in for the page number, and count is the number of
            // sheets.
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, count);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Sheet 1, at cell row and column zero. These setters also zero Top and Left.
            SheetNumber = 1;
            ColumnNumber = 0;
            RowNumber = 0;
            Margin = new Padding();
        }

        /// <summary>
        /// Sets the cell.
        /// </summary>
        /// <param name="settings">The layout settings.</param>
        internal void WriteCellAddress(LayoutSettings settings)
        {
            settings.Width = RowNumber;
            settings.Height = ColumnNumber;
        }
    }
}
