/*
 * Resolves a single percentage argument against b.g() into an absolute length, then passes the
 * result to LGa.f.
 */
using ZenbeMex.Internal;
using ZenbeMex.Fonts;

namespace ZenbeMex.Shaping.Algorithm
{
    sealed class iKa : MGa
    {
        internal iKa()
            : base(iEb.i(-612903390), true, MIa.q, mMa.m(new JLa []{ mMa.n(MIa.q), mMa.bys, mMa.byt, mMa.h }))
        {
        }

        protected override RGa LGa1RIe(RGa a, EIa b)
        {
            if (a.d() == 1 && a.q().Zc() == oMa.h && !Fs.j(b.g()))
            {
                kLa percentage = (kLa)a.q();
                // Example: a b.g() of 12 and a percentage of 150 give 12 * 150 / 100 = 18.
                double size = b.g() * percentage.MIa1RIYc() / 100d;
                gKa length = new gKa(size, gMa.a);
                a = new RGa(length);
            }

            return LGa.f(a, b);
        }
    }
}
