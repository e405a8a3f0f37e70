using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a base class for root package in all Document formats.
    /// </summary>
    public abstract class DocumentPackage : CustomPackage
    {
        /// <summary>
        /// Removes the document property by name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        public bool Remove(string propertyName)
        {
            return this.TryRemoveProperty(propertyName);
        }

        /// <summary>
        /// Clears the document properties.
        /// </summary>
        public void Clear()
        {
            this.RemoveAllProperties();
        }

        /// <summary>
        /// Clears the built-in document properties.
        /// </summary>
        public void ClearBuiltInProperties()
        {
            this.ClearPropertiesByType(true);
        }

        /// <summary>
        /// Clears the custom document properties.
        /// </summary>
        public void ClearCustomProperties()
        {
            this.ClearPropertiesByType(false);
        }

        #region Overrides of CustomMetadataPackage

        /// <summary>
        /// Unknown names get a descriptor with full access, so callers can add custom properties
        /// with any name. The property type comes from the first value set for that name.
        /// </summary>
        internal override MetadataProperty CreateProperty(string propertyName, PropertyValue value)
        {
            if (!this.GetDescriptors().ContainsKey(propertyName))
            {
                this.GetDescriptors().Add(propertyName, new PropertyDescriptor(propertyName, value.Type, PropertyAccessLevels.Full));
            }

            return base.CreateProperty(propertyName, value);
        }

        #endregion

        /// <summary>
        /// A property counts as built-in when its descriptor carries the Document.BuiltIn tag.
        /// Passing true clears built-in properties and false clears custom ones.
        /// </summary>
        private void ClearPropertiesByType(bool builtIn)
        {
            string propertyName;
            foreach (var key in Keys)
            {
                propertyName = key;
                if (this.GetPropertyDescriptors()[propertyName].Tags.Contains(Tags.Document.BuiltIn) == builtIn)
                {
                    this.Remove(propertyName);
                }
            }
        }
    }
}
