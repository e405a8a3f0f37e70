namespace GalnoRas.Metadata.Standards.Xmp
{
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents the base class for XMP elements.
    /// </summary>
    [ComVisible(false)]
    public abstract class XmpElementBase : CustomPackage
    {
        /// <summary>
        /// Sets the XMP attribute.
        /// </summary>
        /// <param name="attribute">XMP attribute name.</param>
        /// <param name="value">XMP attribute value.</param>
        public virtual void SetAttribute(string attribute, string value)
        {
            // The cast to object forces the general SetValue overload for the raw string value.
            SetValue(attribute, (object)value);
        }

        /// <summary>
        /// Clears the XMP attributes.
        /// </summary>
        public void ClearAttributes()
        {
            ClearProperties();
        }

        /// <summary>
        /// Determines whether the XMP attribute with the given name is present.
        /// </summary>
        /// <param name="attribute">XMP attribute name.</param>
        /// <returns>
        ///   <c>true</c> if the attribute with the given name is present; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsAttribute(string attribute)
        {
            return Contains(attribute);
        }

        /// <summary>
        /// Gets the value of XMP attribute.
        /// </summary>
        /// <param name="attribute">XMP attribute name.</param>
        /// <returns>
        /// The value of the XMP attribute.
        /// </returns>
        public string GetAttribute(string attribute)
        {
            // An absent attribute yields null rather than an exception.
            if (GetRawProperties().ContainsKey(attribute))
            {
                // The stored value is converted back to a string. Attributes are always written
                // through SetAttribute as strings.
                return GetRawProperties()[attribute].Value.ToClass<string>();
            }

            return null;
        }
    }
}
