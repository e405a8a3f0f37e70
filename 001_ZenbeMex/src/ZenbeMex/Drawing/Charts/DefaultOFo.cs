/*
 * Sealed OFo subclass that adds nothing beyond the base constructor.
 */
namespace ZenbeMex.Drawing.Charts {
    using ZenbeMex;
    using ZenbeMex.Saving;

    internal sealed class DefaultOFo : OFo {

        public DefaultOFo() : base() {
        }
    }
}
