/*
 * Extends a cache key with a numeric id and a target record, and makes both part of its identity.
 * Equals requires the same runtime type, then base IsSameAs, an equal id, and targets equal by
 * object.Equals, where two null targets match. GetHashCode mixes the base hash, the id and the
 * target's hash, using 0 for a null target.
 */
using System;
using System.Text;

internal sealed class ObjectHandle4 : CacheKeyBase
{
	private uint id;

	private EntityRecord2 target;

	internal uint GetId()
	{
		return id;
	}

	internal void SetId(uint value)
	{
		id = value;
	}

	internal EntityRecord2 GetTarget()
	{
		return target;
	}

	internal void SetTarget(EntityRecord2 value)
	{
		target = value;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923737779);
		return string.Format(format, base.ToString(), GetId(), GetTarget());
	}

	protected bool IsEqualTo(ObjectHandle4 other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}

		if (id != other.id)
		{
			return false;
		}

		return object.Equals(target, other.target);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}

		if (obj.GetType() != GetType())
		{
			return false;
		}

		return IsEqualTo((ObjectHandle4)obj);
	}

	public override int GetHashCode()
	{
		int hash = base.GetHashCode() * 397;
		hash = (hash ^ (int)id) * 397;
		int targetHash = target != null ? target.GetHashCode() : 0;
		return hash ^ targetHash;
	}
}
