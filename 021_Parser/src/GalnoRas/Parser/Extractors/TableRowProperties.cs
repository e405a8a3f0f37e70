using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// A table row element of a structured document.
    /// </summary>
    public sealed class TableRowProperties : StructuredElementProperties
    {
        #region Fields

        private int index;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRowProperties"/> class.
        /// </summary>
        /// <param name="index">The row index.</param>
        public TableRowProperties(int index)
            : base(StructuredElementType.TableRow)
        {
            // The element type is fixed as TableRow by the base constructor; the index is stored
            // unvalidated.
            this.Index = index;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the row index.
        /// </summary>
        /// <value>
        /// The row index.
        /// </value>
        public int Index
        {
            get { return index; }
            private set { index = value; }
        }

        #endregion
    }
}
