using System;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Used for formatting BarCode image.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter,
        AllowMultiple = false)]
    public sealed class FormatAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// AllowMultiple is false, so a member carries at most one format.
        /// </summary>
        private string propertyName;
        private string propertyFormat;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for FormatAttribute
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        public FormatAttribute(string propertyName)
        {
            // The format defaults to an empty string rather than null, so readers can treat empty
            // as meaning no format was given.
            this.PropertyName = propertyName;
            this.PropertyFormat = string.Empty;
        }

        /// <summary>
        /// Constructor for FormatAttribute
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="propertyFormat">Format of the property</param>
        public FormatAttribute(string propertyName, string propertyFormat)
        {
            this.PropertyName = propertyName;
            this.PropertyFormat = propertyFormat;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the PropertyName property
        /// </summary>
        /// <value>
        /// The PropertyName property
        /// </value>
        public string PropertyName
        {
            get { return this.propertyName; }
            set { this.propertyName = value; }
        }

        /// <summary>
        /// Gets the PropertyFormat property
        /// </summary>
        /// <value>
        /// The PropertyFormat property
        /// </value>
        public string PropertyFormat
        {
            get { return this.propertyFormat; }
            set { this.propertyFormat = value; }
        }
        #endregion
    }
}
