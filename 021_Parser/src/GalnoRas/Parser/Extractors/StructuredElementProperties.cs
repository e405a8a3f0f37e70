using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// The base class for properties of structured document element
    /// (slide, paragraph, section, etc.)
    /// </summary>
    /// <seealso cref="SectionProperties"/>
    /// <seealso cref="SlideProperties"/>
    public class StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuredElementProperties"/> class.
        /// </summary>
        /// <param name="elementType">Type of document element.</param>
        /// <param name="isEmptyElement">
        /// Indicates whether current document element has closing tag.
        /// </param>
        protected StructuredElementProperties(StructuredElementType elementType, bool isEmptyElement = false)
        {
            // The dictionary is created first, so the indexer and SetProperty never meet a null
            // store.
            this.Properties = new Dictionary<string, string>();

            this.ElementType = elementType;
            // Every element starts included. A handler must set SkipElement to exclude it.
            this.SkipElement = false;
            this.IsEmptyElement = isEmptyElement;
        }

        /// <summary>
        /// Gets the document element type.
        /// </summary>
        public StructuredElementType ElementType { get; }

        /// <summary>
        /// Gets or sets a value indicating to exclude element from result sending.
        /// </summary>
        public bool SkipElement { get; set; }

        /// <summary>
        /// Gets a value indicating that document element has no child elements.
        /// </summary>
        public bool IsEmptyElement { get; }

        /// <summary>
        /// Gets the properties of the element.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // A missing key gives null instead of throwing KeyNotFoundException. A null key
                // makes ContainsKey throw ArgumentNullException.
                if (this.Properties.ContainsKey(key))
                {
                    return this.Properties[key];
                }
                return null;
            }
        }

        /// <summary>
        /// Sets the element's property. 
        /// Remove property in case value is <c>null</c> or <c>string.Empty</c>.
        /// </summary>
        /// <param name="key">The property key.</param>
        /// <param name="value">The property value.</param>
        internal void SetProperty(string key, string value)
        {
            // Null or empty values are never stored, so a null from the indexer always means the
            // key is absent.
            if (string.IsNullOrEmpty(value))
            {
                if (this.Properties.ContainsKey(key))
                {
                    this.Properties.Remove(key);
                }
            }
            else
            {
                // Assigning through the indexer overwrites a duplicate key, where Add would throw.
                this.Properties[key] = value;
            }
        }

        /// <summary>
        /// Stores properties with key/value pairs.
        /// </summary>
        private readonly Dictionary<string, string> Properties;
    }
}
