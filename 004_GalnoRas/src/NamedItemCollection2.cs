/*
 * A keyed collection of CSS values, keyed by each item's GetValueText result and compared with
 * OrdinalIgnoreCase. Items that differ only in letter case share one key, and adding the second
 * throws ArgumentException. Every instance builds a CssClassList and a StyleHelper over itself.
 * The private constructor chains to the public one, so both exist before the source text and the
 * read-only flag are set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

internal sealed class NamedItemCollection2 : KeyedCollection<string, IEquatableCssValue>, ICssValue
{
	private enum CollectionSlot
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Slot0,
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Slot1,
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Slot2,
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Slot3,
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Slot4
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SubString source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isReadOnly;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StyleHelper styleHelper;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssClassList classList;

	internal NamedItemCollection2()
		: base((IEqualityComparer<string>)StringComparer.OrdinalIgnoreCase)
	{
		classList = new CssClassList(this);
		styleHelper = new StyleHelper(this);
	}

	private NamedItemCollection2(SubString sourceText, bool readOnly)
		: this()
	{
		source = sourceText;
		isReadOnly = readOnly;
	}

	protected override string GetKeyForItem(IEquatableCssValue item)
	{
		return item.GetValueText();
	}
}
