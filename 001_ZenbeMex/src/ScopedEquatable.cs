/*
 * A key whose equality also depends on a generation scope. Two instances are equal when they are
 * the same object, or when the other is a ScopedEquatable with an equal scope, compared
 * null-tolerantly through object.Equals, for which KeyEquals also holds. The short constructor
 * uses StyleKeys.StyleKey019 as the comparer.
 */
using System;

internal class ScopedEquatable : AsymmetricKey
{
	private readonly GenerationContext scope;
	private readonly ItemKey2 comparer;
	protected ScopedEquatable(bool isPrivate, GenerationContext scope)
        : this(isPrivate, scope, StyleKeys.StyleKey019)
	{
	}

	protected ScopedEquatable(bool isPrivate, GenerationContext scope, ItemKey2 comparer) : base(isPrivate)
	{
		this.scope = scope;
		this.comparer = comparer;
	}

	public GenerationContext Scope()
	{
		return this.scope;
	}

	public ItemKey2 Comparer()
	{
		return this.comparer;
	}

	public override bool Equals(object obj)
	{
		bool result;
		if (obj == (object)this)
		{
			result = true;
		}
		else
		{
			ScopedEquatable other = obj as ScopedEquatable;
			if (other == null)
			{
				result = false;
			}
			else
			{
				result = this.SameScope(other);
			}
		}
		return result;
	}

	protected bool SameScope(ScopedEquatable other)
	{
		return object.Equals(this.scope, other.scope) && this.KeyEquals(other);
	}

	/// <summary>
	/// The scope's hash is mixed in only when scope is non-null.
	/// </summary>
	public override int GetHashCode()
	{
		int num = base.GetHashCode();
		if (this.scope != null)
		{
			num ^= this.scope.GetHashCode();
		}
		return num;
	}
}
