using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents properties of structured row.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableRowProperties : StructuredElementProperties
    {
        /// <summary>
        /// The index is stored as given, with no range check, and cannot change after it is built.
        /// </summary>
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRowProperties"/> class.
        /// </summary>
        /// <param name="index">Index of the row.</param>
        public TableRowProperties(int index)
            : base(StructuredElementType.TableRow)
        {
            SetIndex(index);
        }

        /// <summary>
        /// Gets index of structured table row.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }

        private void SetIndex(int index)
        {
            this.index = index;
        }
    }
}
