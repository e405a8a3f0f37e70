/// <summary>
/// Sets bold and italic on a font from a style name. The code switches on the length and then the
/// first character to pick a single pooled candidate and compares with ==, which is exact and
/// case-sensitive. A match sets bold, italic or both, or clears both. A name never clears one flag
/// while leaving the other. A null name, a name of length 3, any other length, an unlisted first
/// character or a failed comparison leaves the font unchanged.
/// </summary>
sealed class StyleNameApplier
{
	internal static void ApplyNamedStyle(FontSpec font, string str)
	{
		if (str != null)
		{
            switch (str.Length)
            {
                case 3:
                    return;

                case 4:
                    switch (str[0])
                    {
                        default:
                            {
                                return;
                            }

                        case 'B':
                            if (str == StringPool.Lookup(-187813006))
                            {
                                font.SetBold(true);
                                return;
                            }
                            return;
                        case 'F':
                            if (str == StringPool.Lookup(-187825761))
                            {
                                font.SetBold(true);
                                return;
                            }
                            return;

                        case '加':
                            if (str == StringPool.Lookup(-187826080))
                            {
                                font.SetItalic(true);
                                font.SetBold(true);
                                return;
                            }
                            return;
                    }
                case 2:
                    switch (str[0])
                    {
                        default:
                            {
                                return;
                            }
                        case '\u503E':
                            if (str == StringPool.Lookup(-187826054))
                            {
                                font.SetItalic(true);
                                return;
                            }
                            return;
                        case '加':
                            if (str == StringPool.Lookup(-187826063))
                            {
                                font.SetBold(true);
                                return;
                            }
                            return;

                        case '常':
                            if (str == StringPool.Lookup(-187826097))
                            {
                                font.SetItalic(false);
                                font.SetBold(false);
                                return;
                            }
                            return;
                    }
                case 6:
                    switch (str[0])
                    {
                        default:
                            {
                                return;
                            }
                        case 'I':
                            if (str == StringPool.Lookup(-187813049))
                            {
                                font.SetItalic(true);
                                return;
                            }
                            return;
                        case 'K':
                            if (str == StringPool.Lookup(-187826116))
                            {
                                font.SetItalic(true);
                                return;
                            }
                            return;
                        case 'N':
                            if (str == StringPool.Lookup(-187826173))
                            {
                                font.SetItalic(false);
                                font.SetBold(false);
                                return;
                            }
                            return;
                        case 'İ':
                            if (str == StringPool.Lookup(-187826141))
                            {
                                font.SetItalic(true);
                                return;
                            }
                            return;
                    }
                case 5:
                    if (str == StringPool.Lookup(-187826096))
                    {
                        font.SetBold(true);
                        return;
                    }
                    return;

                case 7:
                    if (str == StringPool.Lookup(-187813012))
                    {
                        font.SetItalic(false);
                        font.SetBold(false);
                        return;
                    }
                    return;

                case 8:
                    if (str == StringPool.Lookup(-187826154))
                    {
                        font.SetItalic(false);
                        font.SetBold(false);
                        return;
                    }
                    return;
            }
		}
	}
}
