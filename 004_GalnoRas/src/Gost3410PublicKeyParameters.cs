/*
 * Wraps a GOST 3410 public value y together with its parameters, given either directly or as an
 * object identifier. Both constructors check y before storing it.
 */
using System;

internal sealed class Gost3410PublicKeyParameters : Gost3410KeyParameters
{
    private readonly BigNumber publicValue;

    public Gost3410PublicKeyParameters(BigNumber y, ThreeValueKey parameters) : base(false, parameters)
    {
        // The value must be positive and strictly less than the first value of the parameter set;
        // otherwise ArgumentException is thrown naming "y".
        if (y.GetSign() < 1 || y.CompareTo(this.PublicKeyParams().FirstValue()) >= 0)
        {
            throw new ArgumentException("Invalid y for GOST3410 public key", "y");
        }
        this.publicValue = y;
    }

    public Gost3410PublicKeyParameters(BigNumber y, ObjectIdentifier publicKeyParamSet) : base(false, publicKeyParamSet)
    {
        if (y.GetSign() < 1 || y.CompareTo(this.PublicKeyParams().FirstValue()) >= 0)
        {
            throw new ArgumentException("Invalid y for GOST3410 public key", "y");
        }
        this.publicValue = y;
    }

    public BigNumber GetPublicValue()
    {
        return this.publicValue;
    }
}
