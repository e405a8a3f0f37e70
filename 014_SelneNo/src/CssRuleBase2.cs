/*
 * Base for CSS rules that stores the owning style sheet, parent rule and numeric rule type.
 * Equality comes from the rule type plus the subclass-supplied CssText: Equals, GetHashCode and
 * the == and != operators all rest on those two values, so distinct rule objects with the same
 * text and type compare equal.
 */
using System;

internal abstract class CssRuleBase2 : ICssRule
{
	private StyleSheetContext styleSheet;

	private ICssRule parentRule;

	private short type;

	public abstract string CssText { get; set; }

	internal CssRuleBase2(StyleSheetContext styleSheet, ICssRule parentRule, short type)
	{
		this.styleSheet = styleSheet;
		this.parentRule = parentRule;
		this.type = type;
	}

	public short Type
	{
		get
		{
			return type;
		}
	}

	internal StyleSheetContext GetStyleSheet()
	{
		return styleSheet;
	}

	IRuleContainer ICssRule.ParentStyleSheet
	{
		get
		{
			return styleSheet;
		}
	}

	public ICssRule ParentRule
	{
		get
		{
			return parentRule;
		}
	}

	public override int GetHashCode()
	{
		string cssText = CssText;
		// A null CssText contributes 0, so the hash then depends on the type alone.
		return (((cssText != null) ? cssText.GetHashCode() : 0) * 397) ^ type.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		CssRuleBase2 other = obj as CssRuleBase2;
		if ((object)other == null)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		if (other.Type != Type)
		{
			return false;
		}
		return MatchesContent(other);
	}

	protected bool MatchesContent(CssRuleBase2 other)
	{
		if (Equals(CssText, other.CssText))
		{
			return type == other.type;
		}
		return false;
	}

	public static bool operator ==(CssRuleBase2 left, CssRuleBase2 right)
	{
		// object.Equals deals with null on either side before calling the virtual Equals, so
		// comparing with null does not throw.
		return object.Equals(left, right);
	}

	public static bool operator !=(CssRuleBase2 left, CssRuleBase2 right)
	{
		return !object.Equals(left, right);
	}
}
