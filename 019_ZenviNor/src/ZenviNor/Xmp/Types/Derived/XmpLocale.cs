using ZenviNor.Xmp.Types.Basic;

namespace ZenviNor.Xmp.Types.Derived
{
    /// <summary>
    /// Class XmpLocale.
    /// </summary>
    public sealed class XmpLocale : XmpText
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpLocale"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public XmpLocale(string value) : base(value)
        {
        }
    }
}
