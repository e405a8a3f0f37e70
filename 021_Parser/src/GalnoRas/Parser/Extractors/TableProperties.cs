namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// A Table element of a structured document.
    /// </summary>
    public sealed class TableProperties : StructuredElementProperties
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private string name;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableProperties"/> class.
        /// </summary>
        /// <param name="name">The table name.</param>
        public TableProperties(string name)
            : base(StructuredElementType.Table)
        {
            // A null name is stored as an empty string, so Name is never null.
            this.Name = name ?? string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the table name.
        /// </summary>
        /// <value>
        /// The table name.
        /// </value>
        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        #endregion
    }
}
