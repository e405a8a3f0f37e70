namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines properties of section structured element.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SectionProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionProperties"/> class.
        /// </summary>
        /// <param name="name">The section name.</param>
        public SectionProperties(string name)
            : base(StructuredElementType.Section)
        {
            // A null name becomes an empty string, so Name never returns null.
            this.Name = name ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of this section element.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }

        private string name;
    }
}
