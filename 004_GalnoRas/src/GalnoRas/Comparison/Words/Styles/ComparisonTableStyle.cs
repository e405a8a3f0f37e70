/*
 * Exposes the padding, indent, alignment, auto-fit and cell spacing of one ZenbeMex table as plain
 * properties. Alignment is the only one that is converted, between the enum value and its member
 * name as a string.
 */
using ZenbeMex.Tables;

namespace GalnoRas.Comparison.Words.Styles
{
    /// <summary>
    /// Wraps an ZenbeMex table. Every property reads or writes the table directly, so changes
    /// show up in the document at once and nothing is stored here.
    /// </summary>
    internal class ComparisonTableStyle : TableStyleBase
    {
        private readonly Table _table;

        internal ComparisonTableStyle(Table table)
        {
            _table = table;
        }

        /// <summary>
        /// This property and the other three paddings and LeftIndent pass values through unchanged,
        /// with no range check here.
        /// </summary>
        public double BottomPadding
        {
            get { return _table.BottomPadding; }
            set { _table.BottomPadding = value; }
        }

        public double TopPadding
        {
            get { return _table.TopPadding; }
            set { _table.TopPadding = value; }
        }

        public double LeftPadding
        {
            get { return _table.LeftPadding; }
            set { _table.LeftPadding = value; }
        }

        public double RightPadding
        {
            get { return _table.RightPadding; }
            set { _table.RightPadding = value; }
        }

        public double LeftIndent
        {
            get { return _table.LeftIndent; }
            set { _table.LeftIndent = value; }
        }

        public string Alignment
        {
            get { return _table.Alignment.ToString(); }
            // Enum.Parse with this overload is case-sensitive. For example, "Center" would parse
            // only if TableAlignment has a member spelled exactly that way. An unknown name throws
            // ArgumentException and null throws ArgumentNullException. The getter returns the
            // member name, so a value read here can be written back.
            set { _table.Alignment = (TableAlignment)System.Enum.Parse(typeof(TableAlignment), value); }
        }

        public bool AllowAutoFit
        {
            get { return _table.AllowAutoFit; }
            set { _table.AllowAutoFit = value; }

        }

        public double CellSpacing
        {
            get { return _table.CellSpacing; }
            set { _table.CellSpacing = value; }
        }
    }
}
