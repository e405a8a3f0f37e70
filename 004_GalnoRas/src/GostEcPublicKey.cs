/*
 * Holds the public point of an elliptic-curve key and passes the algorithm name and domain
 * parameters, or a parameter-set identifier, to AsymmetricKeyParameters with the private flag
 * false. Every constructor rejects a null point, so the later Equals and GetHashCode can read it
 * without a check. Two keys are equal when their points match and ParametersEqual agrees.
 */
using System;

internal sealed class GostEcPublicKey : AsymmetricKeyParameters
{
	private readonly EllipticCurvePoint publicPoint;

	/// <summary>
	/// Fixes the algorithm name at "ECGOST3410"; the other two constructors take it from the
	/// caller.
	/// </summary>
	[Obsolete("Use version with explicit 'algorithm' parameter")]
	public GostEcPublicKey(EllipticCurvePoint q, ObjectIdentifier publicKeyParamSet)
		: base("ECGOST3410", false, publicKeyParamSet)
	{
		if (q == null)
		{
			throw new ArgumentNullException("q");
		}
		publicPoint = q;
	}

	public GostEcPublicKey(string algorithm, EllipticCurvePoint q, DomainParameters parameters)
		: base(algorithm, false, parameters)
	{
		if (q == null)
		{
			throw new ArgumentNullException("q");
		}
		publicPoint = q;
	}

	public GostEcPublicKey(string algorithm, EllipticCurvePoint q, ObjectIdentifier publicKeyParamSet)
		: base(algorithm, false, publicKeyParamSet)
	{
		if (q == null)
		{
			throw new ArgumentNullException("q");
		}
		publicPoint = q;
	}

	public EllipticCurvePoint PublicPoint()
	{
		return publicPoint;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		// A null or foreign object fails the type pattern, so it compares unequal without reaching
		// IsEqualTo.
		if (!(obj is GostEcPublicKey other))
		{
			return false;
		}
		return IsEqualTo(other);
	}

	protected bool IsEqualTo(GostEcPublicKey other)
	{
		if (!publicPoint.Equals(other.publicPoint))
		{
			return false;
		}
		return this.ParametersEqual(other);
	}

	public override int GetHashCode()
	{
		// Mixes the point's hash with the base hash, so keys that differ only in parameters can
		// still hash apart.
		return publicPoint.GetHashCode() ^ base.GetHashCode();
	}
}
