/*
 * Holds an RSA modulus and exponent, passing the isPrivate flag to FlagHolder, and compares keys
 * by that flag and both numbers.
 */
using System;

internal class RsaPublicKey : FlagHolder
{
    private readonly BigNumber modulus;
    private readonly BigNumber exponent;

    public RsaPublicKey(bool isPrivate, BigNumber modulus, BigNumber exponent) : base(isPrivate)
    {
        if (modulus == null)
        {
            throw new ArgumentNullException("modulus");
        }
        if (exponent == null)
        {
            throw new ArgumentNullException("exponent");
        }
        // A sign value at or below zero rejects zero as well as negative numbers, for the modulus
        // here and the exponent below.
        if (modulus.GetSignValue() <= 0)
        {
            throw new ArgumentException("Not a valid RSA modulus", "modulus");
        }
        if (exponent.GetSignValue() <= 0)
        {
            throw new ArgumentException("Not a valid RSA exponent", "exponent");
        }
        this.modulus = modulus;
        this.exponent = exponent;
    }

    public BigNumber GetModulus()
    {
        return modulus;
    }

    public BigNumber GetExponent()
    {
        return exponent;
    }

    public override bool Equals(object obj)
    {
        RsaPublicKey other = obj as RsaPublicKey;
        if (other == null)
        {
            return false;
        }
        // Using as means an instance of a subclass with the same flag and numbers also compares
        // equal.
        return other.GetFlag() == GetFlag() && other.GetModulus().Equals(modulus) && other.GetExponent().Equals(exponent);
    }

    public override int GetHashCode()
    {
        // XOR of the same three parts that Equals compares, so equal keys hash alike.
        return modulus.GetHashCode() ^ exponent.GetHashCode() ^ GetFlag().GetHashCode();
    }
}
