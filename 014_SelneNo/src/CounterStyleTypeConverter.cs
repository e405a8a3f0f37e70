/*
 * Converts CounterStyleDefinition.CounterStyleType to and from text. Each of the seven kinds maps
 * to one looked-up string, and parsing compares against those same strings, so ToString output
 * parses back to its kind.
 */
using System;

internal sealed class CounterStyleTypeConverter : EnumConverterBase<CounterStyleDefinition.CounterStyleType>
{
    public CounterStyleTypeConverter() : base()
		{
		}

    /// <summary>
    /// Any value outside the seven named kinds throws ArgumentException.
    /// </summary>
    public override string ToString(CounterStyleDefinition.CounterStyleType value)
		{
			switch (value)
			{
			case CounterStyleDefinition.CounterStyleType.Additive:
				return StringTable.GetString(1522927314);
			case CounterStyleDefinition.CounterStyleType.Alphabetic:
				return StringTable.GetString(1522927101);
			case CounterStyleDefinition.CounterStyleType.NonRepeating:
				return StringTable.GetString(1522927299);
			case CounterStyleDefinition.CounterStyleType.Numeric:
				return StringTable.GetString(1522927295);
			case CounterStyleDefinition.CounterStyleType.Override:
				return StringTable.GetString(1522927277);
			case CounterStyleDefinition.CounterStyleType.Repeating:
				return StringTable.GetString(1522927250);
			case CounterStyleDefinition.CounterStyleType.Symbolic:
				return StringTable.GetString(1522927234);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
			}
		}

        public override bool TryParse(string value, out CounterStyleDefinition.CounterStyleType result)
		{
			// Lowercasing throws on a null value. For any other input it makes the match
			// case-insensitive on the input side.
			string text = value.ToLower();
			if (text != null)
			{
				// The length, and for length 8 also the first character, only choose which single
				// comparison runs; the full equality test decides the match. If a looked-up text
				// changes, these cases must still fit its length and first letter, or the correct
				// input never reaches its comparison.
				switch (text.Length)
				{
				case 8:
					switch (text[0])
					{
					case 'a':
						if (text == StringTable.GetString(1522927314))
						{
							result = CounterStyleDefinition.CounterStyleType.Additive;
							return true;
						}
						break;
					case 'o':
						if (text == StringTable.GetString(1522927277))
						{
							result = CounterStyleDefinition.CounterStyleType.Override;
							return true;
						}
						break;
					case 's':
						if (text == StringTable.GetString(1522927234))
						{
							result = CounterStyleDefinition.CounterStyleType.Symbolic;
							return true;
						}
						break;
					}
					break;
				case 10:
					if (text == StringTable.GetString(1522927101))
					{
						result = CounterStyleDefinition.CounterStyleType.Alphabetic;
						return true;
					}
					break;
				case 13:
					if (text == StringTable.GetString(1522927299))
					{
						result = CounterStyleDefinition.CounterStyleType.NonRepeating;
						return true;
					}
					break;
				case 7:
					if (text == StringTable.GetString(1522927295))
					{
						result = CounterStyleDefinition.CounterStyleType.Numeric;
						return true;
					}
					break;
				case 9:
					if (text == StringTable.GetString(1522927250))
					{
						result = CounterStyleDefinition.CounterStyleType.Repeating;
						return true;
					}
					break;
				}
			}
			// Input that fails its comparison or has an unlisted length ends here, so this method
			// never returns false.
			throw new ArgumentException(StringTable.GetString(1522928160));
		}
    }
