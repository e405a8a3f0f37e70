/*
 * Models an HTML li element with a short ordinal that defaults to 1. AddChild writes the ordinal
 * as a value attribute, cloning copies the ordinal and the context attributes, and FromAttributes
 * reads value back into the ordinal using invariant culture.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

internal sealed class ListItemElement : ElementNode4
{
	public const string TagName = "li";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short ordinal;

	public ListItemElement() : base()
	{
		this.ordinal = 1;
	}

	public short GetOrdinal()
	{
		return this.ordinal;
	}

	public void SetOrdinal(short ordinal)
	{
		this.ordinal = ordinal;
	}

	public override string GetName2()
	{
		return TagName;
	}

	public override ContentCategories CreateWriter()
	{
		return ContentCategories.None;
	}

	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Flow;
	}

	protected internal override void AddChild(IStringAttributes attributes)
	{
		// An ordinal other than 1 is always written. An ordinal of 1 is written only when a value
		// attribute already exists, so an element set to 5 and then back to 1 has its old value
		// replaced with "1" rather than kept.
		bool flag = this.ordinal != 1;
		if (flag)
		{
			base.arvi.bebb("value", this.ordinal.ToString());
		}
		else
		{
			bool flag2 = this.ordinal == 1 && base.arvi.Contains("value");
			if (flag2)
			{
				base.arvi.bebb("value", this.ordinal.ToString());
			}
		}
	}

	public override DocumentNode __n1ecfacae89305e9d8fee15be()
	{
		ListItemElement clone = new ListItemElement();
		clone.ordinal = this.ordinal;
		NamedItemCollection2.bebb(this.GetContext(), clone.GetContext(), new string[] { "value" });
		return clone;
	}

	internal static ListItemElement FromAttributes(NamedItemCollection2 attributes)
	{
		ListItemElement element = new ListItemElement();
		// With null or empty attributes the result is a plain element with ordinal 1.
		bool flag = SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes);
		ListItemElement result;
		if (flag)
		{
			result = element;
		}
		else
		{
			short num;
			// A value that fails to parse or does not fit in a short, such as "40000", leaves the
			// ordinal at 1.
			bool flag2 = short.TryParse(attributes.bebe("value"), NumberStyles.Integer, CultureInfo.InvariantCulture, out num);
			if (flag2)
			{
				element.SetOrdinal(num);
			}
			NamedItemCollection2.bebb(attributes, element.GetContext(), new string[] { "value" });
			result = element;
		}
		return result;
	}
}
