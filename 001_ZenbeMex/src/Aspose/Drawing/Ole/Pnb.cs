/*
 * A two-element structure holding a Qnb and a uib. It is read from a two-item yib, or built
 * directly from a Qnb and a byte array wrapped in Oib. The factory c passes existing instances
 * through and wraps sequences. kib1RIa writes the two items back as a Uib, in the same order the
 * sequence constructor reads them.
 */
using ZenbeMex.Drawing.Ole;
using ZenbeMex.InternalContracts;

namespace Aspose.Drawing.Ole
{
    internal sealed class Pnb : lib
    {
        private readonly Qnb enc;

        private readonly uib algID;

        private Pnb(yib seq)
        {
            if (seq.yib1RIi() != 2)
                throw new System.ArgumentException("Bad sequence size", "seq");
            enc = Qnb.e(seq[0]);
            algID = uib.c(seq[1]);
        }

        public Pnb(Qnb enc, byte[] encryptedBlob)
        {
            this.enc = enc;
            algID = new Oib(encryptedBlob);
        }

        public static Pnb c(object obj)
        {
            if (obj is Pnb)
            {
                return (Pnb) obj;
            }

            if (obj is yib)
            {
                return new Pnb((yib) obj);
            }

            // A null obj also reaches this line, and obj.GetType() then throws
            // NullReferenceException instead of ArgumentException.
            throw new System.ArgumentException("unknown object in factory: " + obj.GetType().FullName, "obj");
        }

        public Qnb d()
        {
            return enc;
        }

        public byte[] e()
        {
            return algID.uib1RIe();
        }

        /// <summary>
        /// Produce an object suitable for an ASN1OutputStream.
        /// </summary>
        public override rib kib1RIa()
        {
            lib[] items = new lib[2];
            items[0] = enc;
            items[1] = algID;
            return new Uib(items);
        }
    }
}
