/*
 * Fixes the TFE variant to CFE.Ed25519. The two-flag constructor passes false as extended and
 * turns the flag into the payload through DFE.v, and d passes the inherited t to DFE.d.
 */
namespace sCE
{
    sealed class kFE
        : TFE
    {
        public kFE(bool enabled, bool extended, byte[] payload)
            : base(CFE.Ed25519, enabled, extended, payload)
        {
        }

        public kFE(bool enabled, bool extended)
            : base(CFE.Ed25519, enabled, false, DFE.v(extended))
        {
        }

        public bool d()
        {
            return DFE.d(this.t);
        }
    }
}
