/*
 * Combines two Nda operands through Nda.k with their uda1RIe() difference (a minus b) and the
 * larger D(); rda1RIa always returns 4.
 */
using System;

namespace ZenbeMex
{
    sealed class Hea : sda
    {
        protected override uda sda1RIc(Nda a, Nda b)
        {
            int maxDimension = Math.Max(a.D(), b.D());
            return Nda.k(a, b, a.uda1RIe() - b.uda1RIe(), maxDimension);
        }

        internal override int rda1RIa()
        {
            return 4;
        }
    }
}
