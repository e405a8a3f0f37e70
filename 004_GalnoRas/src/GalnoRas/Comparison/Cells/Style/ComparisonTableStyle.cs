namespace GalnoRas.Comparison.Cells.Style
{
    /// <summary>
    /// Table style for the Cells comparison result.
    /// </summary>
    internal class ComparisonTableStyle : TableEntryBase
    {
        string _tableStyleType;

        /// <summary>
        /// Stores the string as given, without validation; sealed against further overriding.
        /// </summary>
        internal sealed override string TableType 
        {
            get { return _tableStyleType; }
            set { _tableStyleType = value; }
        }
    }
}
