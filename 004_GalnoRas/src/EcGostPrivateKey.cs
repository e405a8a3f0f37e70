/*
 * Holds a GOST elliptic-curve private scalar together with the base key parameters. It is built
 * from an OID parameter set or from domain parameters, and each constructor rejects a null scalar.
 * Equality and hashing combine the scalar with the base parameters.
 */
using System;

internal sealed class EcGostPrivateKey : AsymmetricKeyParameters
{
	private readonly BigNumber privateValue;

	/// <summary>
	/// This overload fixes the algorithm name to "ECGOST3410" instead of taking it from the caller.
	/// </summary>
	[Obsolete("Use version with explicit 'algorithm' parameter")]
	public EcGostPrivateKey(BigNumber d, ObjectIdentifier publicKeyParamSet)
		: base("ECGOST3410", true, publicKeyParamSet)
	{
		if (d == null)
		{
			throw new ArgumentNullException("d");
		}
		privateValue = d;
	}

	public EcGostPrivateKey(string algorithm, BigNumber d, DomainParameters parameters)
		: base(algorithm, true, parameters)
	{
		if (d == null)
		{
			throw new ArgumentNullException("d");
		}
		privateValue = d;
	}

	public EcGostPrivateKey(string algorithm, BigNumber d, ObjectIdentifier publicKeyParamSet)
		: base(algorithm, true, publicKeyParamSet)
	{
		if (d == null)
		{
			throw new ArgumentNullException("d");
		}
		privateValue = d;
	}

	public BigNumber GetPrivateKey()
	{
		return privateValue;
	}

	public override bool Equals(object obj)
	{
		// Reference identity short-circuits before the value comparison.
		if (obj == this)
		{
			return true;
		}
		if (!(obj is EcGostPrivateKey other))
		{
			return false;
		}
		return IsEqualTo(other);
	}

	protected bool IsEqualTo(EcGostPrivateKey other)
	{
		if (!privateValue.Equals(other.privateValue))
		{
			return false;
		}
		// Keys that share a scalar are still unequal when their parameters differ.
		return this.ParametersEqual(other);
	}

	public override int GetHashCode()
	{
		// The scalar's hash is mixed with the base hash, which keeps it consistent with IsEqualTo.
		return privateValue.GetHashCode() ^ base.GetHashCode();
	}
}
