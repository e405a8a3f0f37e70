/*
 * Holds four Nqb values, read in order from a wqb or built from three Hzb values, and caches three
 * Hzb results derived from them with W, X and U at construction. xqb1RIb writes the same four in
 * the order the reader constructor reads them, so the cached values are recomputed rather than
 * stored.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex;

internal sealed class Nrb : xqb, Fqb
{
    private readonly Nqb exponent;

    private readonly Nqb firstPrime;

    private readonly Nqb secondPrime;

    private readonly Nqb combined;

    private readonly Hzb firstReduced;

    private readonly Hzb secondReduced;

    private readonly Hzb crossValue;

    public Nrb(wqb reader)
    {
        exponent = new Nqb(reader);
        firstPrime = new Nqb(reader);
        secondPrime = new Nqb(reader);
        combined = new Nqb(reader);
        firstReduced = exponent.b().W(firstPrime.b().X(Hzb.g));
        secondReduced = exponent.b().W(secondPrime.b().X(Hzb.g));
        crossValue = secondPrime.b().U(firstPrime.b());
    }

    public Nrb(Hzb exponentValue, Hzb first, Hzb second)
    {
        // Equal inputs (an la result of zero) throw; a positive result swaps them, so the value la
        // ranks lower is stored first.
        int comparison = first.la(second);
        if (comparison >= 0)
        {
            if (comparison == 0)
            {
                throw new ArgumentException(iEb.i(-612726626));
            }
            Hzb swap = first;
            first = second;
            second = swap;
        }
        exponent = new Nqb(exponentValue);
        firstPrime = new Nqb(first);
        secondPrime = new Nqb(second);
        combined = new Nqb(first.U(second));
        firstReduced = exponentValue.W(first.X(Hzb.g));
        secondReduced = exponentValue.W(second.X(Hzb.g));
        crossValue = second.U(first);
    }

    public Hzb i()
    {
        // Computed on each call rather than cached.
        return firstPrime.b().V(secondPrime.b());
    }

    public Hzb j()
    {
        return exponent.b();
    }

    public Hzb k()
    {
        return firstPrime.b();
    }

    public Hzb l()
    {
        return secondPrime.b();
    }

    public Hzb m()
    {
        return firstReduced;
    }

    public Hzb n()
    {
        return secondReduced;
    }

    public Hzb o()
    {
        return crossValue;
    }

    [SpecialName]
    public string Fqb1RIa()
    {
        return iEb.i(-612727409);
    }

    public override byte[] xqb1RIa()
    {
        // Any failure in the base serialization yields null instead of an exception.
        try
        {
            return base.xqb1RIa();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override void xqb1RIb(yqb A_0)
    {
        yqb obj = A_0;
        xqb[] array = new xqb[4] { exponent, firstPrime, secondPrime, combined };
        obj.iGc6Y4XBy5dEZGPBOjZx9(array);
    }
}
