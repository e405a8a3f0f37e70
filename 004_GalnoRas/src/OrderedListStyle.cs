/*
 * Describes an "ol" list style with a numbering style, a reversed flag and a start number that
 * begins at 1. It lists type, reversed and start as its supported attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

internal sealed class OrderedListStyle : ListStyleBase, IFinalizable
{
	public enum ListNumberingStyle : byte
	{
		ArabicNumbers,
		LowercaseRoman,
		UppercaseRoman,
		LowercaseLetter,
		UppercaseLetter
	}

	public const string TagName = "ol";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string[] SupportedAttributes = new string[3] { "type", "reversed", "start" };

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListNumberingStyle numberingStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool reversed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short start = 1;

	public OrderedListStyle()
	{
	}

	public OrderedListStyle(ListNumberingStyle style)
	{
		// IsDefined rejects cast values such as (ListNumberingStyle)9, which then throw with
		// "type" as the argument name.
		if (Enum.IsDefined(style.GetType(), style))
		{
			numberingStyle = style;
			return;
		}
		throw new InvalidEnumArgumentException("type", (int)(byte)style, style.GetType());
	}
}
