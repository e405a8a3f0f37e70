using ZenviNor.Xmp.Types.Basic;

namespace ZenviNor.Xmp.Types.Derived
{
    /// <summary>
    /// Class XmpAgentName.
    /// </summary>
    public sealed class XmpAgentName : XmpText
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpAgentName"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public XmpAgentName(string value) : base(value)
        {
        }
    }
}
