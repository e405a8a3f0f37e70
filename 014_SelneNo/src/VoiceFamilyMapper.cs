/*
 * Parses a voice-family property value. A static registry maps three keyword strings to the male,
 * female and child values. Combine walks the detached operand chain, turning each item into a
 * registered value or a text value. An item of depth 12 makes the result a lone Inherit, depth 0
 * is skipped, and any other depth throws.
 */
using System.Collections.Generic;

internal sealed class VoiceFamilyMapper : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> registry;

	static VoiceFamilyMapper()
	{
		registry = new NamedDictionary<ValueCodeBase>();
		registry.Set(StringTable.GetString(1522940278), CssValues.CssValueSet.Male);
		registry.Set(StringTable.GetString(1522941571), CssValues.CssValueSet.Female);
		registry.Set(StringTable.GetString(1522941599), CssValues.CssValueSet.Child);
	}

	public VoiceFamilyMapper()
	{
	}

	public override string Name
	{
		get
		{
			return StringTable.GetString(1522934908);
		}
	}

	public override CssProperty2 Category
	{
		get
		{
			return CssProperty2.VoiceFamily;
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override ValueCodeBase Combine(INodeTree node, StyleResolver resolver)
	{
		IList<INodeTree> chain = OperandBase.DetachChain(node);
		List<ValueCodeBase> values = new List<ValueCodeBase>();
		foreach (INodeTree item in chain)
		{
			short depth = item.GetDepth();
			switch (depth)
			{
				// Inherit discards anything collected so far and ends the walk; e.g. a chain of
				// depths 35 then 12 yields only Inherit.
				case 12:
				{
					if (values.Count != 0)
					{
						values.Clear();
					}
					values.Add(CssValues.CssValueSet.Inherit);
					return new ValueList(values);
				}
				case 0:
				{
					continue;
				}
				case 35:
				case 36:
				{
					// Labels not in the registry become a default text value, so family names
					// outside the three keywords are kept.
					ValueCodeBase value = GetRegistry().Get(item.GetLabel());
					if (value == null)
					{
						value = TextValue.CreateDefault(item.GetLabel());
					}
					values.Add(value);
					continue;
				}
			}
			throw CreateException(item.GetDepth());
		}
		return new ValueList(values);
	}

	public override NamedDictionary<ValueCodeBase> GetRegistry()
	{
		return registry;
	}

	/// <summary>
	/// The default is an empty value list.
	/// </summary>
	public override ValueCodeBase CreateDefault()
	{
		return new ValueList();
	}
}
