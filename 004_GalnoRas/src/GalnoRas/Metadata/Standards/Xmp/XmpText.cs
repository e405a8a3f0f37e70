using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents the simple XMP value type.
    /// </summary>
    [ComVisible(false)]
    public class XmpText : XmpValueBase
    {
        /// <summary>
        /// Holds the string exactly as given. GetText returns it unchanged, while Value goes
        /// through ToClass.
        /// </summary>
        private string tmpValue;

        internal XmpText(string tagName, string value)
            : base(tagName)
        {
            this.tmpValue = value;
        }

        /// <summary>
        /// Gets a string value.
        /// </summary>
        public string Value
        {
            get { return ToClass<string>(); }
        }

        internal string GetText()
        {
            return this.tmpValue;
        }
        private void SetValue(string value)
        {
            this.tmpValue = value;
        }

        /// <summary>
        /// Returns the string representation of the XMP value.
        /// </summary>
        /// <returns>
        /// The string representation of the XMP value.
        /// </returns>
        public override string GetXmpRepresentation()
        {
            // The text is escaped so that characters such as < and & in the value cannot break the
            // XMP markup.
            return XmlText2.XmlEscape(Value);
        }
    }
}
