/*
 * Writes an object to the wrapped stream by kind: null goes through f(), a rib writes itself with
 * rib1RIc(this), a lib writes the rib returned by kib1RIa(), and anything else throws an
 * IOException.
 */
using System;
using System.IO;

namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal sealed class Tib : vib
    {
        public Tib(System.IO.Stream a) : base(a)
        {
        }

        [Obsolete("Use version taking an Asn1Encodable arg instead")]
        public override void vib1RIbClirwE5Gzof(object obj)
        {
            if (obj == null)
            {
                this.f();
                return;
            }

            if (obj is rib)
            {
                ((rib)obj).rib1RIc(this);
                return;
            }

            if (obj is lib)
            {
                ((lib)obj).kib1RIa().rib1RIc(this);
                return;
            }

            throw new IOException(iEb.i(-612737501));
        }
    }
}
