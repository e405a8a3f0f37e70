/*
 * Wraps a string as an XmpText subtype with no added behaviour.
 */
namespace SelneNo.Xmp.Types.Derived
{
    using SelneNo.Xmp.Types.Basic;

    public sealed class XmpLocale : XmpText
    {
        public XmpLocale(string value) : base(value)
        {
        }
    }
}
