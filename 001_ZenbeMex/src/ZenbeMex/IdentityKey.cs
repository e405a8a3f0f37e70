/*
 * Wraps an object so that equality and hashing go by reference identity. == on object compares
 * references, and RuntimeHelpers.GetHashCode ignores any overridden GetHashCode. Two distinct
 * objects that are Equals-equal therefore make different keys.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex;

internal readonly struct IdentityKey : IEquatable<IdentityKey>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly object target;

	public IdentityKey(object target)
	{
		this.target = target;
	}

	public override bool Equals([NotNullWhen2(true)] object obj)
	{
		if (obj is IdentityKey)
		{
			IdentityKey other = (IdentityKey)obj;
			return Equals(other);
		}
		return false;
	}

	public bool Equals(IdentityKey other)
	{
		return target == other.target;
	}

	public override int GetHashCode()
	{
		return RuntimeHelpers.GetHashCode(target);
	}
}
