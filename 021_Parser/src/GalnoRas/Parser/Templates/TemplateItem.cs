using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a field or table template item.
    /// </summary>
    public abstract class TemplateItem
    {
        private string name;
        private double? pageWidth;
        private bool useUpperCaseName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="pageWidth">The page width.</param>
        /// <param name="useUpperCaseName">True, if the name value was converetd to upper case.</param>
        protected TemplateItem(string name, double? pageWidth, bool useUpperCaseName)
        {
            // The name is required, and null and empty names are rejected alike.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException(nameof(name));

            // With upper-case naming on, the stored name is the invariant upper-case form, so Name
            // may differ from the string the caller passed.
            SetName(useUpperCaseName ? name.ToUpperInvariant() : name);
            SetPageWidth(pageWidth);
            SetUseUpperCaseName(useUpperCaseName);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name => name;

        private void SetName(string value)
        {
            name = value;
        }

        /// <summary>
        /// Gets the width of a page that was used to mark this item.
        /// </summary>
        public double? PageWidth => pageWidth;

        private void SetPageWidth(double? value)
        {
            pageWidth = value;
        }

        /// <summary>
        /// Gets a value indicating whether the template name should be compared to a upper case name.
        /// </summary>
        public bool UseUpperCaseName => useUpperCaseName;

        private void SetUseUpperCaseName(bool value)
        {
            useUpperCaseName = value;
        }

        /// <summary>
        /// Scales the item.
        /// </summary>
        /// <param name="factor">The scaling factor.</param>
        public abstract TemplateItem Scale(double factor);
    }
}
