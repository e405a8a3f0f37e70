namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Represents group element properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class GroupProperties : StructuredElementProperties
    {
        #region Fields

        /// <summary>
        /// Gets or sets style name.
        /// </summary>
        private String style;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupProperties"/> class. 
        /// </summary>
        /// <param name="style">The style name.</param>
        public GroupProperties(String style)
            : base(StructuredElementType.Group)
        {
            // A null style is stored as an empty string, so Style never returns null.
            this.SetStyle(style ?? string.Empty);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets style name.
        /// </summary>
        public String Style => style;

        /// <summary>
        /// Sets style name.
        /// </summary>
        /// <param name="value">The style name.</param>        
        private void SetStyle(String value)
        {
            style = value;
        }
        #endregion
    }
}
