/*
 * Immutable pair with value semantics: Equals compares both members through default equality
 * comparers, GetHashCode combines their hashes, and ToString prints both under fixed labels.
 */
using System;
using System.Diagnostics;

internal sealed class Pair5<T0, T1>
{
	private readonly T0 first;
	private readonly T1 second;

	[DebuggerHidden]
	public Pair5(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}

	public T0 GetFirst()
	{
		return this.first;
	}

	public T1 GetSecond()
	{
		return this.second;
	}

	[DebuggerHidden]
	public override bool Equals(Object obj)
	{
		// Anything that is not a Pair5 with the same type arguments becomes null here and compares
		// unequal.
		Pair5<T0, T1> other = obj as Pair5<T0, T1>;
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		else if (other == null)
		{
			return false;
		}
		return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.first, other.first) && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.second, other.second);
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		int hashCode = -1589002525;
		// The hash is (seed + hash of first) times a constant, plus the hash of second, so
		// swapping the two members usually changes it.
		hashCode = (hashCode + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.first)) * -1521134295;
		hashCode = hashCode + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.second);
		return hashCode;
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return $"{{ <>h__TransparentIdentifier8 = {this.first}, spanStartTag = {this.second} }}";
	}
}
