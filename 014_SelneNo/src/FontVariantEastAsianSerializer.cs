/*
 * Maps each of the ten FontVariantEastAsian values to one string-table entry and back. ToString is
 * a direct switch. TryParse lowercases the input, then uses its length, and for two lengths one
 * character, to pick the single table string to compare against, so each input costs at most one
 * string comparison. Both directions throw ArgumentException for anything they do not recognise,
 * so TryParse never reports failure by returning false.
 */
using Aspose.Css.Model.Type;

internal sealed class FontVariantEastAsianSerializer : EnumConverterBase<FontVariantEastAsian>
{
    public FontVariantEastAsianSerializer()
    {
    }

    /// <summary>
    /// Each value uses the same string-table entry here as its branch in TryParse, so output parses
    /// back when that entry is lowercase and falls in the bucket TryParse routes it to.
    /// </summary>
    public override string ToString(FontVariantEastAsian value)
    {
        switch (value)
        {
            case FontVariantEastAsian.Normal:
                return StringTable.GetString(1522927038);
            case FontVariantEastAsian.Fendevia78:
                return StringTable.GetString(1522941091);
            case FontVariantEastAsian.Fendevia83:
                return StringTable.GetString(1522941079);
            case FontVariantEastAsian.Fendevia90:
                return StringTable.GetString(1522941083);
            case FontVariantEastAsian.Fendevia04:
                return StringTable.GetString(1522941071);
            case FontVariantEastAsian.Simplified:
                return StringTable.GetString(1522941811);
            case FontVariantEastAsian.Traditional:
                return StringTable.GetString(1522941794);
            case FontVariantEastAsian.FullWidth:
                return StringTable.GetString(1522941788);
            case FontVariantEastAsian.ProportionalWidth:
                return StringTable.GetString(1522941775);
            case FontVariantEastAsian.Ruby:
                return StringTable.GetString(1522926520);
        }

        // Reached only for values outside the ten listed cases, such as an undefined integer cast
        // to the enum.
        throw new global::System.ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string value, out FontVariantEastAsian result)
    {
        // ToLower uses the current culture, so the lowercased form of non-ASCII input can depend
        // on the culture in effect.
        string text = value.ToLower();
        if (text != null)
        {
            global::System.Int32 length = text.Length;
            // The length only narrows the candidates, and the full equality test still decides.
            // Example: "ABCD" becomes "abcd" with length 4, is compared only with the Ruby entry,
            // and on a mismatch breaks out of the switch and throws.
            switch (length)
            {
                // Lengths 7 to 9, like any length with no case, skip every comparison and go
                // straight to the exception.
                case 7:
                case 8:
                case 9:
                    break;
                case 5:
                    // For the five-character tokens, the fourth character tells the four FENDEVIA
                    // variants apart.
                    switch (text[3])
                    {
                        case '0':
                            if (text == StringTable.GetString(1522941071))
                            {
                                {
                                    result = FontVariantEastAsian.Fendevia04;
                                    return true;
                                }
                            }

                            break;
                        case '7':
                            if (text == StringTable.GetString(1522941091))
                            {
                                {
                                    result = FontVariantEastAsian.Fendevia78;
                                    return true;
                                }
                            }

                            break;
                        case '8':
                            if (text == StringTable.GetString(1522941079))
                            {
                                {
                                    result = FontVariantEastAsian.Fendevia83;
                                    return true;
                                }
                            }

                            break;
                        case '9':
                            if (text == StringTable.GetString(1522941083))
                            {
                                {
                                    result = FontVariantEastAsian.Fendevia90;
                                    return true;
                                }
                            }

                            break;
                    }

                    break;
                // Two candidates share this length. The first character picks which one is
                // compared, and any other first character breaks out to the throw.
                case 10:
                    switch (text[0])
                    {
                        case 'f':
                            if (text == StringTable.GetString(1522941788))
                            {
                                {
                                    result = FontVariantEastAsian.FullWidth;
                                    return true;
                                }
                            }

                            break;
                        case 's':
                            if (text == StringTable.GetString(1522941811))
                            {
                                {
                                    result = FontVariantEastAsian.Simplified;
                                    return true;
                                }
                            }

                            break;
                    }

                    break;
                case 6:
                    if (text == StringTable.GetString(1522927038))
                    {
                        {
                            result = FontVariantEastAsian.Normal;
                            return true;
                        }
                    }

                    break;
                case 11:
                    if (text == StringTable.GetString(1522941794))
                    {
                        {
                            result = FontVariantEastAsian.Traditional;
                            return true;
                        }
                    }

                    break;
                case 18:
                    if (text == StringTable.GetString(1522941775))
                    {
                        {
                            result = FontVariantEastAsian.ProportionalWidth;
                            return true;
                        }
                    }

                    break;
                case 4:
                    if (text == StringTable.GetString(1522926520))
                    {
                        {
                            result = FontVariantEastAsian.Ruby;
                            return true;
                        }
                    }

                    break;
            }
        }

        // Every unmatched path ends here, including the breaks from the inner switches.
        throw new global::System.ArgumentException(StringTable.GetString(1522930929));
    }
}
