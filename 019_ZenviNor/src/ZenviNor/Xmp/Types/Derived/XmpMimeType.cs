using ZenviNor.Xmp.Types.Basic;

namespace ZenviNor.Xmp.Types.Derived
{
    /// <summary>
    /// Class XmpMimeType.
    /// </summary>
    public sealed class XmpMimeType : XmpText
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpMimeType"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public XmpMimeType(string value) : base(value)
        {
        }
    }
}
