/*
 * Converts border style enum values to and from text, and takes both sides from StringTable by
 * integer key. ToString maps each of the ten members to a key. TryParse lowercases the input and
 * compares it with the text stored under that same key, so each member uses one key in both
 * directions. Both methods end in the same ArgumentException when nothing matches.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class BorderStyleConverter : EnumConverterBase<Aspose.Css.Model.Type.BorderStyle>
{
	public BorderStyleConverter()
	{
	}

	/// <summary>
	/// A value outside the ten listed cases falls out of the switch and reaches the exception
	/// below.
	/// </summary>
	public override string ToString(Aspose.Css.Model.Type.BorderStyle value)
	{
		switch (value)
		{
			case Aspose.Css.Model.Type.BorderStyle.Dashed:
			{
				return StringTable.GetString(1522927612);
			}
			case Aspose.Css.Model.Type.BorderStyle.Dotted:
			{
				return StringTable.GetString(1522927587);
			}
			case Aspose.Css.Model.Type.BorderStyle.Double:
			{
				return StringTable.GetString(1522927574);
			}
			case Aspose.Css.Model.Type.BorderStyle.Groove:
			{
				return StringTable.GetString(1522927557);
			}
			case Aspose.Css.Model.Type.BorderStyle.Hidden:
			{
				return StringTable.GetString(1522927486);
			}
			case Aspose.Css.Model.Type.BorderStyle.Inset:
			{
				return StringTable.GetString(1522927560);
			}
			case Aspose.Css.Model.Type.BorderStyle.None:
			{
				return StringTable.GetString(1522926715);
			}
			case Aspose.Css.Model.Type.BorderStyle.Outset:
			{
				return StringTable.GetString(1522927548);
			}
			case Aspose.Css.Model.Type.BorderStyle.Ridge:
			{
				return StringTable.GetString(1522927523);
			}
			case Aspose.Css.Model.Type.BorderStyle.Solid:
			{
				return StringTable.GetString(1522927511);
			}
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}

	public override bool TryParse(string value, out Aspose.Css.Model.Type.BorderStyle result)
	{
		// Lowercasing applies only to the input; the table text is compared exactly as stored.
		string str = value.ToLower();
		if (str != null)
		{
			// The length, and then one character, narrow the candidates so the input is compared
			// with at most one table string. Any length other than 4, 5 or 6 goes straight to the
			// throw.
			switch (str.Length)
			{
				case 4:
				{
					if (str == StringTable.GetString(1522926715))
					{
						result = Aspose.Css.Model.Type.BorderStyle.None;
						return true;
					}
					break;
				}
				case 5:
				{
					char chr = str[0];
					if (chr == 'i')
					{
						if (str == StringTable.GetString(1522927560))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Inset;
							return true;
						}
					}
					else if (chr == 'r')
					{
						if (str == StringTable.GetString(1522927523))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Ridge;
							return true;
						}
					}
					else if (chr == 's')
					{
						if (str == StringTable.GetString(1522927511))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Solid;
							return true;
						}
					}
					break;
				}
				case 6:
				{
					// For six-character input, the fourth character chooses between Double,
					// Hidden, Dashed, Groove, Outset and Dotted, and the full string compare still
					// decides the match.
					char chr1 = str[3];
					if (chr1 == 'b')
					{
						if (str == StringTable.GetString(1522927574))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Double;
							return true;
						}
					}
					else if (chr1 == 'd')
					{
						if (str == StringTable.GetString(1522927486))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Hidden;
							return true;
						}
					}
					else if (chr1 == 'h')
					{
						if (str == StringTable.GetString(1522927612))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Dashed;
							return true;
						}
					}
					else if (chr1 == 'o')
					{
						if (str == StringTable.GetString(1522927557))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Groove;
							return true;
						}
					}
					else if (chr1 == 's')
					{
						if (str == StringTable.GetString(1522927548))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Outset;
							return true;
						}
					}
					else if (chr1 == 't')
					{
						if (str == StringTable.GetString(1522927587))
						{
							result = Aspose.Css.Model.Type.BorderStyle.Dotted;
							return true;
						}
					}
					break;
				}
			}
		}
		// Failure never comes back as false: any input that matched nothing ends here in an
		// ArgumentException.
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
