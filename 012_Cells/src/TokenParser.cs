/// <summary>
/// Reads a token stream into the document properties object reached through the parser context.
/// ParseBody first calls ReadRootElement, which requires the first node to be an element with the
/// expected name. It then walks the child elements until an end element and matches each name
/// against pooled strings. Each element's text is parsed as an integer, a flag or a string and
/// passed to the matching property setter. The ParserContext2 given to the constructor is kept only
/// for reaching that properties object.
/// </summary>
internal sealed class TokenParser
{
	private ParserContext2 context;

	internal TokenParser(ParserContext2 parserContext)
	{
		context = parserContext;
	}

	internal void ParseBody(TokenReader reader)
	{
		ReadRootElement(reader);
		// When ajig() reports true, the properties are not touched, including isActive.
		if (reader.ajig())
		{
			return;
		}
		DocumentProperties2 properties = context.Context.apnn().bcyc();
		// isActive is reset before the loop, so it ends true only if its marker element appears.
		properties.isActive = false;
		reader.ajhq();
		while (reader.ajik() != NodeKind2.EndElement)
		{
			reader.ajic();
			// Non-element nodes, null names and unrecognized names are passed to ajhx instead of
			// being read.
			if (reader.ajik() != NodeKind2.Element)
			{
				reader.ajhx();
				continue;
			}
			string name = reader.ajii();
			if (name == null)
			{
				reader.ajhx();
			}
			else if (name == StringPool.Lookup(-188021732))
			{
				properties.TextThirteen(reader.ajia());
			}
			else if (name == StringPool.Lookup(-188021553))
			{
				int value = ReadIntValue(reader);
				// -1 is ReadIntValue's failure value, so an unparsable value leaves the property
				// unchanged; a literal -1 in the data is ignored the same way.
				if (value != -1)
				{
					properties.IntSeven(value);
				}
			}
			else if (name == StringPool.Lookup(-187870990))
			{
				properties.TextTwelve(reader.ajia());
			}
			else if (name == StringPool.Lookup(-187871040))
			{
				properties.TextEight(reader.ajia());
			}
			else if (name == StringPool.Lookup(-188020852))
			{
				properties.TextNine(reader.ajia());
			}
			else if (name == StringPool.Lookup(-188020840))
			{
				properties.FlagTwo(ReadBoolValue(reader));
			}
			else if (name == StringPool.Lookup(-188021508))
			{
				properties.TextEighteen(reader.ajia());
			}
			else if (name == StringPool.Lookup(-188020747))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntTwo = value;
				}
			}
			else if (name == StringPool.Lookup(-188020792))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntFive = value;
				}
			}
			else if (name == StringPool.Lookup(-188020963))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntSix(value);
				}
			}
			else if (name == StringPool.Lookup(-188020767))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntEight(value);
				}
			}
			else if (name == StringPool.Lookup(-188020796))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntFour = value;
				}
			}
			else if (name == StringPool.Lookup(-188020773))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					// The integer is divided by 60 before it is stored, so 90 becomes 1.5.
					properties.NumberOne(value / 60.0);
				}
			}
			else if (name == StringPool.Lookup(-188021543))
			{
				properties.FlagOne(ReadBoolValue(reader));
			}
			else if (name == StringPool.Lookup(-188021132))
			{
				properties.FlagFour(ReadBoolValue(reader));
			}
			else if (name == StringPool.Lookup(-188020980))
			{
				properties.TextSixteen(reader.ajia());
			}
			else if (name == StringPool.Lookup(-188020821))
			{
				int value = ReadIntValue(reader);
				if (value != -1)
				{
					properties.IntThree = value;
				}
			}
			else if (name == StringPool.Lookup(-188021591))
			{
				properties.isActive = true;
				reader.ajhx();
			}
			else if (name == StringPool.Lookup(-188021180))
			{
				properties.FlagThree(ReadBoolValue(reader));
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	[ToggleAttribute(true)]
	private int ReadIntValue(TokenReader reader)
	{
		// Any exception from ParseIntClamped is caught and becomes -1, which every caller treats
		// as "no value".
		int result = -1;
		string s = reader.ajia();
		try
		{
			result = ColorCodec.ParseIntClamped(s);
		}
		catch
		{
			result = -1;
		}
		return result;
	}

	private bool ReadBoolValue(TokenReader reader)
	{
		// Every flag element is parsed with true as ParseFlag's second argument.
		return ColorCodec.ParseFlag(reader.ajia(), true);
	}

	private void ReadRootElement(TokenReader reader)
	{
		reader.ajic();
		if (reader.ajik() != NodeKind2.Element)
		{
			// A non-element first node and a wrong root name raise the same exception with the
			// same message.
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964203));
		}
		if (reader.ajii() != StringPool.Lookup(-188008524))
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187964203));
		}
	}
}
