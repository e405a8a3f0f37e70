/*
 * Represents the four CSS nth pseudo-classes as a kind code from 0 to 3 plus an expression, and
 * maps between each code and its name. The constructor is private, so Create is the only way to
 * build one, and for instances it builds the name lookups in ToCssString and GetName never reach
 * their exceptions. Equality, the operators and the hash all combine the kind with the expression.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NthSelector : PseudoClassSelector, IEquatable<NthSelector>
{
	private NthSelector(byte kind, NthExpression2 expression)
	{
		this.kind = kind;
		this.expression = expression;
	}

	/// <summary>
	/// Example: kind 2 with an expression serialized as '2n+1' gives 'nth-of-type(2n+1)'.
	/// </summary>
	[SpecialName]
	public override string ToCssString()
	{
		byte b = this.kind;
		if (b != 0)
		{
			if (b == 1)
			{
				return string.Format("{0}({1})", "nth-last-child", this.expression.SerializeDefault());
			}
			if (b == 2)
			{
				return string.Format("{0}({1})", "nth-of-type", this.expression.SerializeDefault());
			}
			if (b == 3)
			{
				return string.Format("{0}({1})", "nth-last-of-type", this.expression.SerializeDefault());
			}
		}
		else
		{
			return string.Format("{0}({1})", "nth-child", this.expression.SerializeDefault());
		}
		throw new InvalidOperationException();
	}

	public string GetName()
	{
		switch (this.kind)
		{
		case 0:
			return "nth-child";
		case 1:
			return "nth-last-child";
		case 2:
			return "nth-of-type";
		case 3:
			return "nth-last-of-type";
		default:
			throw new InvalidOperationException();
		}
	}

	public NthExpression2 GetSelector()
	{
		return this.expression;
	}

	public bool Equals(NthSelector other)
	{
		return NthSelector.AreEqual(this, other);
	}

	public override bool Equals(object other)
	{
		object obj = other;
		NthSelector selector = this;
		return obj != null && (obj == (object)selector || (other is NthSelector && this.Equals((NthSelector)other)));
	}

	public override int GetHashCode()
	{
		// Multiplying the kind by 397 before the XOR gives different kinds with equal expressions
		// different hashes. For instance, kind 1 contributes 397 and kind 3 contributes 1191.
		return (int)this.kind * 397 ^ this.expression.GetHashCode();
	}

	public static bool operator ==(NthSelector left, NthSelector right)
	{
		return NthSelector.AreEqual(left, right);
	}

	public static bool operator !=(NthSelector left, NthSelector right)
	{
		return !NthSelector.AreEqual(left, right);
	}

	/// <summary>
	/// The same reference, including two nulls, is equal and a single null is unequal. Otherwise
	/// kind and expression must both match, with the expression compared using ==.
	/// </summary>
	private static bool AreEqual(NthSelector left, NthSelector right)
	{
		NthSelector selector = left;
		return (object)selector == (object)right || ((object)right != null && (object)left != null && selector.kind == right.kind && selector.expression == right.expression);
	}

	/// <summary>
	/// Accepts the same four names as Create, case-sensitively, so a true result means Create will
	/// not return null.
	/// </summary>
	public static bool IsKnownName(string name)
	{
		return string.Equals("nth-child", name, StringComparison.Ordinal) || string.Equals("nth-last-child", name, StringComparison.Ordinal) || string.Equals("nth-of-type", name, StringComparison.Ordinal) || string.Equals("nth-last-of-type", name, StringComparison.Ordinal);
	}

	/// <summary>
	/// Returns null for any other name, including a name in different letter case.
	/// </summary>
	public static NthSelector Create(string name, NthExpression2 expression)
	{
		if (string.Equals("nth-child", name, StringComparison.Ordinal))
		{
			return new NthSelector(0, expression);
		}
		if (string.Equals("nth-last-child", name, StringComparison.Ordinal))
		{
			return new NthSelector(1, expression);
		}
		if (string.Equals("nth-of-type", name, StringComparison.Ordinal))
		{
			return new NthSelector(2, expression);
		}
		if (string.Equals("nth-last-of-type", name, StringComparison.Ordinal))
		{
			return new NthSelector(3, expression);
		}
		return null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NthExpression2 expression;
}
