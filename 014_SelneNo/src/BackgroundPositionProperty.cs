/*
 * Resolves the two-part value of the BackgroundPosition property. ResolveToken gathers one value
 * per node along a first-child chain into a ValueList. ResolveValue later fills a missing second
 * entry with auak, decides whether the pair is swapped and maps each slot through
 * ResolveHorizontal and ResolveVertical. A five-entry string table is built once, shared by every
 * instance and returned by GetEntries. The initial value is two atzu entries.
 */
using System.Collections.Generic;

internal sealed class BackgroundPositionProperty : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> entries;

	static BackgroundPositionProperty()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
		entries.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.auak);
		entries.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
		entries.Set(StringTable.GetString(1522928310), CssValues.CssValueSet.auax);
		entries.Set(StringTable.GetString(1522928312), CssValues.CssValueSet.auay);
	}

	public BackgroundPositionProperty()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPropertyName()
	{
		return StringTable.GetString(1522937030);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetPropertyId()
	{
		return CssProperty2.BackgroundPosition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetInitialValue()
	{
		ValueList list = new ValueList();
		list.ckhk(CssValues.CssValueSet.atzu);
		list.ckhk(CssValues.CssValueSet.atzu);
		return list;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return entries;
	}

	public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
	{
		ValueList list = new ValueList();
		// Runs at least once, so node must not be null; three nodes linked by first children give
		// a three-entry list.
		do
		{
			list.ckhk(base.ResolveToken(node, resolver));
			node = node.GetFirstChild();
		}
		while (node != null);
		return list;
	}

	public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase inherited, int index)
	{
		// The inherited list must hold at least one entry; entries past the second are copied but
		// left unresolved.
		List<ValueCodeBase> list = new List<ValueCodeBase>((ValueList)inherited);
		if (list.Count == 1)
		{
			list.Add(CssValues.CssValueSet.auak);
		}
		// Only the third branch swaps; every other branch maps in place. Example with dihi true
		// for both: [auax, auai] fails the second test, meets the third and becomes [atzu, atzu].
		if (!dihi(list[0]) || !dihi(list[1]))
		{
			list[0] = ResolveHorizontal(list[0]);
			list[1] = ResolveVertical(list[1]);
		}
		else if (list[0] == CssValues.CssValueSet.auai || list[0] == CssValues.CssValueSet.auam || list[1] == CssValues.CssValueSet.auax || list[1] == CssValues.CssValueSet.auay)
		{
			list[0] = ResolveHorizontal(list[0]);
			list[1] = ResolveVertical(list[1]);
		}
		else if (list[0] == CssValues.CssValueSet.auax || list[0] == CssValues.CssValueSet.auay || list[1] == CssValues.CssValueSet.auai || list[1] == CssValues.CssValueSet.auam)
		{
			ValueCodeBase horizontal = ResolveHorizontal(list[1]);
			ValueCodeBase vertical = ResolveVertical(list[0]);
			list[0] = horizontal;
			list[1] = vertical;
		}
		else
		{
			list[0] = ResolveHorizontal(list[0]);
			list[1] = ResolveVertical(list[1]);
		}
		return new ValueList(list);
	}

	/// <summary>
	/// Values where dihi holds must be auai, auak or auam, which map to atzu, atzv and atzw; any
	/// other such value throws. Values where dihi fails pass through unchanged.
	/// </summary>
	private ValueCodeBase ResolveHorizontal(ValueCodeBase value)
	{
		if (dihi(value))
		{
			if (value == CssValues.CssValueSet.auai)
			{
				return CssValues.CssValueSet.atzu;
			}
			if (value == CssValues.CssValueSet.auak)
			{
				return CssValues.CssValueSet.atzv;
			}
			if (value == CssValues.CssValueSet.auam)
			{
				return CssValues.CssValueSet.atzw;
			}
			throw ErrorFactory.azbb(value.Serialize());
		}
		return value;
	}

	/// <summary>
	/// Same pattern as ResolveHorizontal, but it accepts auax, auak and auay instead.
	/// </summary>
	private ValueCodeBase ResolveVertical(ValueCodeBase value)
	{
		if (dihi(value))
		{
			if (value == CssValues.CssValueSet.auax)
			{
				return CssValues.CssValueSet.atzu;
			}
			if (value == CssValues.CssValueSet.auak)
			{
				return CssValues.CssValueSet.atzv;
			}
			if (value == CssValues.CssValueSet.auay)
			{
				return CssValues.CssValueSet.atzw;
			}
			throw ErrorFactory.azbb(value.Serialize());
		}
		return value;
	}
}
