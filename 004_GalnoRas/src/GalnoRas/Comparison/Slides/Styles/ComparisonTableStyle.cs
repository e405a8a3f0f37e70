using Aspose.Slides;

namespace GalnoRas.Comparison.Slides.Styles
{
    /// <summary>
    /// Comparison Table style description.
    /// </summary>
    internal class ComparisonTableStyle : ComparisonShapeStyle
    {
        /// <summary>
        /// This table is the only store of these settings. Each property reads and writes it
        /// directly, so nothing is cached and changes show up in the presentation at once.
        /// </summary>
        private readonly ITable _table;

        /// <summary>
        /// The same table goes to the base shape style, so the base class and this class act on one
        /// object.
        /// </summary>
        internal ComparisonTableStyle(ITable table)
            : base(table)
        {
            _table = table;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether to use a special formatting for the first column of the table.
        /// </summary>
        public bool FirstCol
        {
            get => _table.FirstCol;
            set => _table.FirstCol = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a special formatting for the last column of the table.
        /// </summary>
        public bool LastCol
        {
            get => _table.LastCol;
            set => _table.LastCol = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a special formatting for the first row of the table.
        /// </summary>
        public bool FirstRow
        {
            get => _table.FirstRow;
            set => _table.FirstRow = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a special formatting for the last row of the table.
        /// </summary>
        public bool LastRow
        {
            get => _table.LastRow;
            set => _table.LastRow = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a banded formatting for the rows of the table.
        /// </summary>
        public bool HorizontalBanding
        {
            get => _table.HorizontalBanding;
            set => _table.HorizontalBanding = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a banded formatting for the columns of the table.
        /// </summary>
        public bool VerticalBanding
        {
            get => _table.VerticalBanding;
            set => _table.VerticalBanding = value;
        }

        /// <summary>
        /// Gets or sets the style preset.
        /// </summary>
        public TableStylePreset StylePreset
        {
            // Choosing a preset changes the table's whole look. The flags above then decide which
            // of its special row and column formats are used.
            get => _table.StylePreset;
            set => _table.StylePreset = value;
        }

        /// <summary>
        /// Gets or sets the X coordinate of the left border of shape bounds.
        /// </summary>
        public float X
        {
            // X and Y move the table on the slide directly.
            get => _table.X;
            set => _table.X = value;
        }

        /// <summary>
        /// Gets or sets the Y coordinate of the top border of shape bounds.
        /// </summary>
        public float Y
        {
            get => _table.Y;
            set => _table.Y = value;
        }

        #endregion
    }
}
