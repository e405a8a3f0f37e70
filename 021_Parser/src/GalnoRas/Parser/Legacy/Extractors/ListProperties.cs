namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Represents list element properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ListProperties : StructuredElementProperties
    {
        #region Fields

        /// <summary>
        /// Gets or sets type of the list.
        /// </summary>
        private ListType listType;

        /// <summary>
        /// Gets or sets depth.
        /// </summary>
        private int depth;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ListProperties"/> class. 
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        public ListProperties(ListType listType)
            : this(listType, 0)
        {
            // The chained constructor has already set the list type; setting it again changes
            // nothing.
            this.SetListType(listType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListProperties"/> class. 
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="depth">The depth.</param>
        public ListProperties(ListType listType, int depth)
            : base(StructuredElementType.List)
        {
            // Depth is stored as given with no range check; the one-argument constructor passes 0.
            this.SetListType(listType);
            this.SetDepth(depth);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets list type.
        /// </summary>
        public ListType ListType => listType;

        /// <summary>
        /// Sets list type.
        /// </summary>
        /// <param name="value">Type of the list.</param>        
        private void SetListType(ListType value)
        {
            listType = value;
        }

        /// <summary>
        /// Gets depth.
        /// </summary>
        public int Depth => depth;

        /// <summary>
        /// Sets depth.
        /// </summary>
        /// <param name="value">The depth.</param>        
        private void SetDepth(int value)
        {
            depth = value;
        }

        #endregion
    }
}
