/*
 * Sealed EUk subclass with fixed values for d, b, m and t; Execute creates a new instance, passes
 * it the target through vr, then the source through OUciFN, and returns OUciFz's result.
 */
namespace ZenbeMex
{
    internal sealed class OUY : EUk
    {
        internal override int d
        {
            get { return 9217; }
        }

        internal override int b
        {
            get { return 1; }
        }

        internal override int m
        {
            get { return 1; }
        }

        internal override string t
        {
            get { return zCB.O(1763139898); }
        }

        protected override void EUkiFu()
        {
        }

        /// <summary>
        /// Returns a new OUY, after EUkiFyK is called with it, rather than this instance.
        /// </summary>
        internal override EUk EUkiFA3()
        {
            OUY br = new OUY();
            EUkiFyK(br);
            return br;
        }

        internal override bool T
        {
            // Needs OUciFg() non-null, N().k3() true and q() true.
            get { return OUciFg() != null && ((JUf)OUciFg()).N().k3() && this.q(); }
        }

        internal override bool K
        {
            // Unlike T, when k3() is false K is true without checking q(): k3 false gives T false,
            // K true.
            get { return OUciFg() != null && (!((JUf)OUciFg()).N().k3() || this.q()); }
        }

        /// <summary>
        /// Uses a new instance on every call, so no OUY state carries over between calls.
        /// </summary>
        internal static int Execute(eUW source, zUW target)
        {
            OUY br = new OUY();
            br.vr(target);
            br.OUciFN(source);
            return br.OUciFz();
        }
    }
}
