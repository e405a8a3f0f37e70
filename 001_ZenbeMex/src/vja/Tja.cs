using System;
using Oja3FJa;
using Pfa3Fpb;

namespace vja
{
    internal sealed class Tja : Rja
    {
        internal Tja() : base(9244)
        {
        }

        internal override int sja3Fab
        {
            get
            {
                // A null Hfa3Fk counts as 0 instead of throwing.
                int actual = (Hfa3Fk != null) ? Hfa3Fk.Hfa3FK : 0;
                int limit = vg.Q(143.5);
                // Caps the value at vg.Q(143.5): a larger Hfa3FK returns the limit, and a smaller
                // one returns itself.
                return Math.Min(actual, limit);
            }
        }

        internal override sja sja3FAa()
        {
            sja copy = new Tja();
            sja3Fyb(copy);
            return copy;
        }
    }
}
