/*
 * Resolves a non-inherited property whose default is a one-item list holding None. A static
 * two-keyword table, mapping to None and Inset, is shared by all instances.
 */
using System;

internal sealed class BoxShadowPropertyDefinition : TokenResolver
{
	static BoxShadowPropertyDefinition()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
		entries.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.Inset);
	}

	public BoxShadowPropertyDefinition()
	{
	}

	public override string PropertyName
	{
		get
		{
			return StringTable.GetString(1522947873);
		}
	}

	public override CssProperty2 PropertyKind
	{
		get
		{
			return CssProperty2.BoxShadow;
		}
	}

	public override bool IsInherited
	{
		get
		{
			return false;
		}
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.None });
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return entries;
	}

	public override ValueCodeBase ResolveToken(INodeTree a, StyleResolver b)
	{
		ValueList result = new ValueList();
		// Walks GetFirstChild links until null, so a null start returns an empty list. Kind 12
		// aborts with Invalid, kind 0 adds a Separator, and any kind not listed goes to the base
		// resolver.
		for (; a != null; a = a.GetFirstChild())
		{
			short kind = a.GetDepth();
			switch (kind)
			{
			case 12:
				return CssValues.CssValueSet.Invalid;
			case 0:
				result.Add(CssValues.CssValueSet.Separator);
				continue;
			case 35:
				// Keys are matched after invariant lowercasing, and a label that is not in the
				// table is parsed as a colour instead.
				string key = a.GetLabel().ToLowerInvariant();
				ValueCodeBase value = GetEntries().Get(key);
				if (value != null)
				{
					result.Add(value);
					continue;
				}
				result.Add(b.GetPropertyByKey(CssProperty2.Color).ResolveToken(a, b));
				continue;
			}
			result.Add(base.ResolveToken(a, b));
		}
		return result;
	}

	private static NamedDictionary<ValueCodeBase> entries;
}
