using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines normally placed <see cref="TableArea"/> element layout.
    /// </summary>
    public sealed class TableAreaLayout
    {
        #region Fields

        /// <summary>
        /// Separators are coordinates on the page. Adjacent values bound a column or a row, so a
        /// usable table needs at least two of each.
        /// </summary>
        private IList<double> verticalSeparators;
        private IList<double> horizontalSeparators;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of a <see cref="T:TableAreaLayout"/> class.
        /// </summary>
        public TableAreaLayout()
        {
            // Both lists start empty and are modified in place, because their setters are private.
            this.VerticalSeparators = new List<double>();
            this.HorizontalSeparators = new List<double>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the vertical separators of structured document.
        /// </summary>
        /// <value>
        /// The vertical separators.
        /// </value>
        public IList<double> VerticalSeparators
        {
            get { return verticalSeparators; }
            private set { verticalSeparators = value; }
        }

        /// <summary>
        /// Gets the horizontal separators of structured document.
        /// </summary>
        /// <value>
        /// The horizontal separators.
        /// </value>
        public IList<double> HorizontalSeparators
        {
            get { return horizontalSeparators; }
            private set { horizontalSeparators = value; }
        }

        #endregion
    }
}
