/*
 * Stores one metadata name-value pair. The name must be non-empty, the value may be null, and
 * neither can change after construction.
 */
#pragma warning disable 1591

using System;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Contains document metadata item.
    /// </summary>
    public sealed class MetadataItem
    {
        private string name;
        private string value;

        public MetadataItem(string name, string value)
        {
            // Null or empty names are rejected. A null value is allowed, and
            // ContainerItem.GetMetadataValue treats it as having no value.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Metadata name is not specified.");

            Name = name;
            Value = value;
        }

        /// <summary>
        /// Gets metadata name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }

        /// <summary>
        /// Gets metadata value.
        /// </summary>
        public string Value
        {
            get { return this.value; }
            private set { this.value = value; }
        }
    }
}
