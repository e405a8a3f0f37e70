using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using MetadataType = GalnoRas.Metadata.Common.MetadataType;

#pragma warning disable CS1591

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a container for spreadsheet content type properties (metainformation elements).
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetContentTypePackage : CustomPackage
    {
        /// <summary>
        /// Names are compared ignoring case, so "Title" and "title" are one property. If the array
        /// repeats a name, the later entry replaces the earlier one.
        /// </summary>
        internal SpreadsheetContentTypePackage(SpreadsheetContentTypeProperty[] properties)
            : base(MetadataType.Spreadsheet, StringComparer.OrdinalIgnoreCase)
        {
            // A null array throws here, because foreach cannot enumerate it.
            foreach (var property in properties)
            {
                InitializeContentTypeProperty(property);
            }
        }

        /// <summary>
        /// Adds a content type property to this package.
        /// </summary>
        /// <param name="propertyName">The content type property name.</param>
        /// <param name="propertyValue">The content type property value.</param>
        public void Set(string propertyName, string propertyValue)
        {
            Set(propertyName, propertyValue, null);
        }

        /// <summary>
        /// Adds a content type property to this package.
        /// </summary>
        /// <param name="propertyName">The content type property name.</param>
        /// <param name="propertyValue">The content type property value.</param>
        /// <param name="propertyType">The content type property type.</param>
        public void Set(string propertyName, string propertyValue, string propertyType)
        {
            // The name is the dictionary key, so a null or empty name is rejected before anything
            // is stored.
            Guard.ThrowIfNullOrEmpty(propertyName, nameof(propertyName));

            // An empty value is rejected too. Use Remove to drop a property rather than setting it
            // to "".
            Guard.ThrowIfNullOrEmpty(propertyValue, nameof(propertyValue));

            InitializeContentTypeProperty(new SpreadsheetContentTypeProperty(propertyName, propertyValue, propertyType));
        }

        /// <summary>
        /// Removes a content type property from this package.
        /// </summary>
        /// <param name="propertyName">The content type property name.</param>
        /// <returns>True if the property has been successfully removed.</returns>
        public bool Remove(string propertyName)
        {
            return TryRemoveProperty(propertyName);
        }

        /// <summary>
        /// Removes all content type properties from this package.
        /// </summary>
        public void Clear()
        {
            RemoveAllProperties();
        }

        /// <summary>
        /// Properties made through this path always have a null SpreadsheetPropertyType, so any
        /// type given earlier is lost.
        /// </summary>
        internal override MetadataProperty CreateProperty(string propertyName, PropertyValue propertyValue)
        {
            var result = new SpreadsheetContentTypeProperty(propertyName, propertyValue.ToString(), null);
            // A descriptor is attached only if one was already registered for this name. Otherwise
            // the property has none.
            if (GetDescriptors().ContainsKey(propertyName))
            {
                result.Descriptor = GetDescriptors()[propertyName];
            }

            return result;
        }

        private void InitializeContentTypeProperty(SpreadsheetContentTypeProperty property)
        {
            // Assigning by indexer replaces an existing property of the same name instead of
            // throwing.
            GetProperties()[property.Name] = property;
            // Every descriptor is String with full access, whatever propertyType says.
            GetDescriptors()[property.Name] = new PropertyDescriptor(property.Name, MetadataPropertyType.String, PropertyAccessLevels.Full);
            // The property shares the package's descriptor instance rather than holding its own
            // copy.
            property.Descriptor = GetDescriptors()[property.Name];

            // Logged only after both the property and its descriptor are stored.
            LogAddOrUpdate(property.Name);
        }
    }
}
