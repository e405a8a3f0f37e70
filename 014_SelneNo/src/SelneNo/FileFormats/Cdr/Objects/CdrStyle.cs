/*
 * Holds the text formatting of one style entry: font, charset, size, weight, fill, outline,
 * alignment, indents, a parent id and italic and underline flags. With opt-in serialization,
 * Newtonsoft.Json writes only the members marked [JsonProperty], and that includes the two
 * internal flags. Copy builds a new style that carries the same values.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    /// <summary>
    /// Style object
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrStyle : CdrDictionaryItem
    {
        /// <summary>
        /// Gets or sets font name
        /// </summary>
        [JsonProperty]
        public string FontName { get; set; }
        /// <summary>
        /// Gets or sets Charset
        /// </summary>
        [JsonProperty]
        public short Charset { get; set; }
        /// <summary>
        /// Gets or sets fontsize
        /// </summary>
        [JsonProperty]
        public double FontSize { get; set; }
        /// <summary>
        /// Gets or sets font weight
        /// </summary>
        [JsonProperty]
        public int FontWeight { get; set; }
        [JsonProperty]
        public CdrFill Fill { get; set; }
        [JsonProperty]
        public CdrOutline OutLine { get; set; }
        [JsonProperty]
        public int Align { get; set; }
        [JsonProperty]
        public double RightIndent { get; set; }
        [JsonProperty]
        public double FirstIndent { get; set; }
        [JsonProperty]
        public double LeftIndent { get; set; }
        [JsonProperty]
        public int ParentId { get; set; }
        [JsonProperty]
        internal bool IsItalic { get; set; }
        [JsonProperty]
        internal bool IsUnderline { get; set; }

        /// <summary>
        /// Sets only the properties declared in this class, so any members inherited from
        /// CdrDictionaryItem keep the new instance's defaults.
        /// </summary>
        public CdrStyle Copy()
        {
            CdrStyle result = new CdrStyle();
            // Fill and OutLine are assigned, not cloned, so if CdrFill or CdrOutline is a class, a
            // change made through one style shows up in the other.
            result.OutLine = OutLine;
            result.Align = Align;
            result.Charset = Charset;
            result.Fill = Fill;
            result.FirstIndent = FirstIndent;
            result.FontName = FontName;
            result.FontSize = FontSize;
            result.FontWeight = FontWeight;
            result.LeftIndent = LeftIndent;
            result.ParentId = ParentId;
            result.RightIndent = RightIndent;
            result.IsItalic = IsItalic;
            result.IsUnderline = IsUnderline;
            return result;
        }
    }
}
