namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines properties of slide structured element.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SlideProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlideProperties"/> class.
        /// </summary>
        /// <param name="name">The slide name.</param>
        public SlideProperties(string name)
            : base(StructuredElementType.Slide)
        {
            // A null name becomes an empty string, so Name never returns null.
            this.Name = name ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of this slide element.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }

        private string name;
    }
}
