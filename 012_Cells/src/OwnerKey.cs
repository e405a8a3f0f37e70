/*
 * Key that pairs a required BigNumber2 owner with base-class state: equality needs equal owners
 * and a passing bxoc check, and the hash XORs the owner's hash with the base hash.
 */
using System;

internal sealed class OwnerKey : KeyBase2
{
	private readonly BigNumber2 owner;

	public OwnerKey(BigNumber2 owner, ContextInfo context)
		: base(false, context)
	{
		// Rejecting null here lets Equals and GetHashCode use the owner without checks.
		if (owner == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188367891));
		}
		this.owner = owner;
	}

	public BigNumber2 GetOwner()
	{
		return owner;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (obj is OwnerKey other)
		{
			return MatchesKey(other);
		}
		return false;
	}

	protected bool MatchesKey(OwnerKey other)
	{
		if (owner.Equals(other.owner))
		{
			return bxoc(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return owner.GetHashCode() ^ base.GetHashCode();
	}
}
