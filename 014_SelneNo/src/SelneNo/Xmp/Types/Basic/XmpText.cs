using System.Security;

namespace SelneNo.Xmp.Types.Basic
{
    /// <summary>
    /// Represents simple text.
    /// </summary>
    [ConfigurationAttribute(FormatKind.Standard)]
    public class XmpText : XmpTypeBase
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="XmpText"/> class.
        /// </summary>
        /// <param name="value">Text value.</param>
        [DefaultConstructorAttribute]
        public XmpText(string value)
        {
            // Value is stored as given, with no escaping or null check.
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        [SerializedAttribute]
        public string Value { get; set; }

        /// <summary>
        /// Gets XMP native value.
        /// </summary>
        /// <returns>XMP value.</returns>
        public override string GetXmpRepresentation()
        {
            // SecurityElement.Escape replaces the five XML special characters with entities, so
            // "a<b" becomes "a&lt;b". A null Value yields null rather than an empty string.
            return SecurityElement.Escape(this.Value);
        }
    }
}
