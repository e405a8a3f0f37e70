/*
 * Holds a GOST 3410 private value with its key parameters, given either directly or as a
 * parameter-set identifier, and rejects an x that fails the constructor checks.
 */
using System;

internal sealed class Gost3410PrivateKeyParameters : Gost3410KeyParameters
{
    private readonly BigNumber privateValue;

    /// <exception cref="ArgumentException" />
    public Gost3410PrivateKeyParameters(BigNumber x, ThreeValueKey parameters)
        : base(true, parameters)
    {
        // The base constructor has already stored the parameters, so PublicKeyParams() reflects
        // them here; a failing x throws before privateValue is assigned.
        if (x.ahas() < 1 || x.ahak() > 256
                         || x.aham(this.PublicKeyParams().SecondValue()) >= 0)
        {
            throw new ArgumentException("Invalid x for GOST3410 private key", "x");
        }

        this.privateValue = x;
    }

    /// <exception cref="ArgumentException" />
    public Gost3410PrivateKeyParameters(BigNumber x, ObjectIdentifier publicKeyParamSet)
        : base(true, publicKeyParamSet)
    {
        if (x.ahas() < 1 || x.ahak() > 256
                         || x.aham(this.PublicKeyParams().SecondValue()) >= 0)
        {
            throw new ArgumentException("Invalid x for GOST3410 private key", "x");
        }

        this.privateValue = x;
    }

    public BigNumber GetPrivateValue()
    {
        Gost3410PrivateKeyParameters t = this;
        return t.privateValue;
    }
}
