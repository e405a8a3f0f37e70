using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents the XMP metadata root object: &lt;x:xmpmeta ...
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpMeta : XmpElementBase, IXmpType
    {
        /// <summary>
        /// Gets the Adobe XMP toolkit version.
        /// </summary>
        public string AdobeXmpToolkit
        {
            get { return GetAttribute("x:xmptk"); }
        }

        /// <summary>
        /// Sets the raw attribute of XMP metadata root.
        /// </summary>
        /// <param name="attribute">The property name.</param>
        /// <param name="value">The property value.</param>
        public override void SetAttribute(string attribute, string value)
        {
            // There's no need to include a definition for the x: prefix. Writers may choose among the following
            // options for areas specific to their requirements and shall honor the equivalent of
            // xmlns:x="adobe:ns:meta/" in an outermost envelope.
            if (attribute == "xmlns:x")
            {
                // Dropping xmlns:x keeps it from appearing twice. GetXmpRepresentation always
                // writes the x namespace declaration itself.
                return;
            }

            base.SetAttribute(attribute, value);
        }

        /// <summary>
        /// Gets the XMP representation of the value.
        /// </summary>
        /// <returns>
        /// The XMP representation of the value.
        /// </returns>
        public string GetXmpRepresentation()
        {
            MetadataProperty prev = null;
            var xmp = new StringBuilder();
            xmp.AppendFormat("<{0} ", "x:xmpmeta");
            // The x prefix is declared here on every write, which is why SetAttribute discards any
            // stored xmlns:x.
            xmp.AppendFormat("{0} ", XmlText2.BuildXmlnsAttribute("x", "adobe:ns:meta/"));
            foreach (MetadataProperty prop in GetRawProperties().Values)
            {
                prev = prop;
                // Each attribute is written as name="value" followed by a space.
                xmp.AppendFormat("{0}=\"{1}\" ", prev.Name, EscapeAttributeValue(prev.Value));
            }

            // This removes the trailing space after the last attribute, or after the namespace
            // declaration when there are no attributes.
            xmp.Length -= 1;
            xmp.Append('>');
            // The "{0}" placeholder is left in the result for a later string.Format to fill with
            // the properties. Literal braces in attribute values are escaped for that step.
            xmp.Append("{0}"); // Left for the properties to be written. 
            xmp.AppendFormat("</{0}>", "x:xmpmeta");
            return xmp.ToString();
        }

        /// <summary>
        /// Escapes an attribute value for XML and for the two later formatting steps of
        /// XmpPacketWrapper.GetXmpRepresentation.
        /// </summary>
        /// <param name="value">The attribute value.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeAttributeValue(object value)
        {
            string text = value == null ? string.Empty : value.ToString();
            return SecurityElement.Escape(text).Replace("{", "{{{{").Replace("}", "}}}}");
        }
    }
}
