/*
 * Resolves font-weight tokens into shared CssValueSet entries. ResolveToken handles three token
 * depths: 12 yields one fixed value, 35 looks up the lowercased label in a static keyword table,
 * and 13 maps each index from 100 to 900, in steps of 100, to its own value. AdjustValue runs
 * after the base adjustment and turns the four table values into the values ResolveToken gives for
 * numeric weights. For two of them it uses the weight computed for the nearest element ancestor.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class MappingResolver : TokenResolver
{
	/// <summary>
	/// Static keyword table shared by every instance; two keys map to auaf, which is also
	/// GetDefault's value.
	/// </summary>
	private static NamedDictionary<ValueCodeBase> entries;

	static MappingResolver()
	{
		MappingResolver.entries = new NamedDictionary<ValueCodeBase>();
		MappingResolver.entries.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
		MappingResolver.entries.Set(StringTable.GetString(1522941617), CssValues.CssValueSet.audb);
		MappingResolver.entries.Set(StringTable.GetString(1522941626), CssValues.CssValueSet.auhk);
		MappingResolver.entries.Set(StringTable.GetString(1522941609), CssValues.CssValueSet.auhl);
		MappingResolver.entries.Set(StringTable.GetString(1522935026), CssValues.CssValueSet.auaf);
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return MappingResolver.entries;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string get_Title()
	{
		return StringTable.GetString(1522935929);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 get_Weight()
	{
		return CssProperty2.FontWeight;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool get_IsEnabled()
	{
		return true;
	}

	public override ValueCodeBase GetDefault()
	{
		return CssValues.CssValueSet.auaf;
	}

	public override ValueCodeBase ResolveToken(INodeTree token, StyleResolver resolver)
	{
		switch (token.GetDepth())
		{
			case 12:
				return CssValues.CssValueSet.atzb;
			case 35:
				// The label is lowercased before the lookup, so matching ignores case; an unknown
				// label throws the exception that dihe builds.
				ValueCodeBase value = this.GetEntries().Get(token.GetLabel().ToLowerInvariant());
				if (value == null)
				{
					throw dihe(token.GetLabel());
				}
				return value;
			case 13:
				// Only exact hundreds from 100 to 900 are accepted; for example, 450 throws.
				switch (token.GetIndex())
				{
					case 100:
						return CssValues.CssValueSet.atzj;
					case 200:
						return CssValues.CssValueSet.atzm;
					case 300:
						return CssValues.CssValueSet.atzn;
					case 400:
						return CssValues.CssValueSet.atzo;
					case 500:
						return CssValues.CssValueSet.atzp;
					case 600:
						return CssValues.CssValueSet.atzq;
					case 700:
						return CssValues.CssValueSet.atzr;
					case 800:
						return CssValues.CssValueSet.atzs;
					case 900:
						return CssValues.CssValueSet.atzt;
					default:
						throw ErrorFactory.azbe(token.GetDepth());
				}
			default:
				throw ErrorFactory.azbe(token.GetDepth());
		}
	}

	public override ValueCodeBase AdjustValue(StyleNode node, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase value, int index)
	{
		ValueCodeBase result = base.AdjustValue(node, resolver, propertyName, scope, value, index);
		NumericValue numericValue;
		// Compared by reference because the set entries are shared instances: auaf becomes the
		// value ResolveToken gives for 400, and audb the value it gives for 700.
		if (!object.ReferenceEquals(result, CssValues.CssValueSet.auaf))
		{
			if (!object.ReferenceEquals(result, CssValues.CssValueSet.audb))
			{
				if (object.ReferenceEquals(result, CssValues.CssValueSet.auhk))
				{
					StyleNode ancestor = StyleResolver.FindElementAncestor((IScopedConfig)node);
					// 400 is used when there is no element ancestor. Ancestor weights 100 to 300
					// give the 400 value, 400 to 500 the 700 value, and any other number the 900
					// value; for example, 500 gives 700.
					int num = 400;
					if (ancestor != null)
					{
						// The computed weight is cast to int, so any number outside the listed
						// hundreds falls to the default branch.
						numericValue = (NumericValue)resolver.ComputeValue(ancestor, propertyName, index);
						num = unchecked((int)numericValue.GetValue(1));
					}
					switch (num)
					{
						case 100:
						case 200:
						case 300:
						{
							result = CssValues.CssValueSet.atzo;
							break;
						}
						default:
							switch (num)
							{
								case 400:
								case 500:
								{
									result = CssValues.CssValueSet.atzr;
									break;
								}
								default:
									result = CssValues.CssValueSet.atzt;
									break;
							}
							break;
					}
				}
				else
				{
					if (object.ReferenceEquals(result, CssValues.CssValueSet.auhl))
					{
						StyleNode ancestor2 = StyleResolver.FindElementAncestor((IScopedConfig)node);
						// Again 400 is used with no ancestor. 100 to 500 give the 100 value, 600
						// to 700 the 400 value, 800 to 900 the 700 value, and anything else the
						// 100 value; for example, 700 gives 400.
						int num2 = 400;
						if (ancestor2 != null)
						{
							numericValue = (NumericValue)resolver.ComputeValue(ancestor2, propertyName, index);
							num2 = unchecked((int)numericValue.GetValue(1));
						}
						switch (num2)
						{
							case 100:
							case 200:
							case 300:
							case 400:
							case 500:
							{
								result = CssValues.CssValueSet.atzj;
								break;
							}
							default:
								switch (num2)
								{
									case 600:
									case 700:
									{
										result = CssValues.CssValueSet.atzo;
										break;
									}
									default:
										switch (num2)
										{
											case 800:
											case 900:
											{
												result = CssValues.CssValueSet.atzr;
												break;
											}
											default:
												result = CssValues.CssValueSet.atzj;
												break;
										}
										break;
								}
								break;
						}
					}
				}
			}
			else
			{
				result = CssValues.CssValueSet.atzr;
			}
		}
		else
		{
			result = CssValues.CssValueSet.atzo;
		}
		// Any other base result passes through unchanged.
		return result;
	}
}
