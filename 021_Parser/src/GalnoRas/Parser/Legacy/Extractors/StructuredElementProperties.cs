namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines base properties of structured element.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class StructuredElementProperties
    {
        private readonly Dictionary<string, string> properties;
        private StructuredElementType elementType;
        private bool skipElement;
        private bool isEmptyElement;

        /// <summary>
        /// Constructor of the derived structured elements.
        /// </summary>
        /// <param name="elementType">Type of element.</param>
        /// <param name="isEmptyElement">If element is empty, text events for this element does not detect.</param>
        protected StructuredElementProperties(StructuredElementType elementType, bool isEmptyElement = false)
        {
            this.properties = new Dictionary<string, string>();
            this.ElementType = elementType;
            // Elements start out included; only a caller setting SkipElement can change that,
            // since it is the only public setter.
            this.SkipElement = false;
            this.IsEmptyElement = isEmptyElement;
        }

        /// <summary>
        /// Gets the elementType of this structured element. Fully defined by constructor.
        /// </summary>
        public StructuredElementType ElementType
        {
            get { return this.elementType; }
            private set { this.elementType = value; }
        }

        /// <summary>
        /// Gets or sets the value that indicated that dont need put this element in output content. False by default.
        /// </summary>
        public bool SkipElement
        {
            get { return this.skipElement; }

            set { this.skipElement = value; }
        }

        /// <summary>
        /// Gets the value that indicated is tihs structured element is empty. Text events for empty elements does not detect.
        /// </summary>
        public bool IsEmptyElement
        {
            get { return this.isEmptyElement; }
            private set { this.isEmptyElement = value; }
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="key">The name of property.</param>
        /// <returns>Property value or null if the key was not exists.</returns>
        public string this[string key]
        {
            get
            {
                // A missing key returns null instead of throwing, which is the same result
                // AddProperty gives after removing a key for an empty value.
                if (this.properties.ContainsKey(key))
                {
                    return this.properties[key];
                }

                return null;
            }
        }

        internal void AddProperty(string name, string value)
        {
            // A null or empty value removes the key instead of storing it, so the indexer never
            // returns an empty string.
            if (string.IsNullOrEmpty(value))
            {
                if (this.properties.ContainsKey(name))
                {
                    this.properties.Remove(name);
                }

                return;
            }

            // An existing key is overwritten, so the last non-empty value for a name wins.
            this.properties[name] = value;
        }
    }
}
