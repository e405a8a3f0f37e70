/*
 * Describes the non-inherited box-shadow property: its known keywords, its default value and how a
 * chain of tokens becomes a list of values.
 */
using System;

internal sealed class ShadowKeywordHandler : TypeNameReader
{
    private static readonly Registry<ValueBase> knownValues =
        new Registry<ValueBase>();

    static ShadowKeywordHandler()
    {
        // These are the only names the lookup in ReadValue resolves directly.
        knownValues.Add("spread", ValueCatalog.StandardProperties.Spread);
        knownValues.Add("blur", ValueCatalog.StandardProperties.Blur);
    }

	/// <summary>
	/// Gets style name.
	/// </summary>
	/// <returns>Style name.</returns>
	public override string Keyword()
	{
		return "box-shadow";
	}

    public override CssProperty Kind()
    {
        return CssProperty.BoxShadow;
    }

    public override bool IsInheritable()
    {
        return false;
    }


    /// <summary>
    /// Gets default value
    /// </summary>
    /// <returns>default value or null</returns>
    public override ValueBase GetDefaultValue()
    {
        // Builds a fresh list on each call, holding the Spread value alone.
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.Spread });
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownValues;
    }

	public override ValueBase ReadValue(Context2 lot, ParseContext map)
	{
		OptionList values = new OptionList();
		
		// Walks the token chain through GetNext. A null first token yields an empty list.
		while  (null != lot)
		{
			switch (lot.GetLotName())
			{
				case 0:
					values.Add(ValueCatalog.StandardProperties.Whitespace);
					break;

				case 35:
					{
						// Names are lowercased before lookup, so Blur and BLUR both match. Names
						// that don't match go to the Color datatype's reader.
						var name = lot.GetLotValue().ToLowerInvariant();
						var nv = GetKnownTypes().GetByKey(name);
						if (nv != null)
							values.Add(nv);
						else
							values.Add(map.GetDatatype(CssProperty.Color).ReadValue(lot, map));
						break;
					}

				case 12:
					// Returns at once, dropping any values collected so far.
					return ValueCatalog.StandardProperties.Inherit;
				default:
					// Token kinds not handled above fall back to the base reader.
					values.Add(base.ReadValue(lot, map));
					break;
			}

			lot = lot.GetNext();
		}

		return values;
	}
}
