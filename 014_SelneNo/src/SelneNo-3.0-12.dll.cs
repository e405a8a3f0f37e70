/// <summary>
/// Parses a font-family value into a list of alternate names. CreateExpression walks the token
/// chain from begin. Consecutive tokens of kind 35 are joined with single spaces into one name, and
/// a token of kind 0 closes the current name. A kind-36 token adds its string as a separate name,
/// and kind 12 returns a standard property value at once. Any other kind throws. Empty values are
/// allowed, and no lookup registry is supplied.
/// </summary>
internal sealed class CmxTextParser : AbstractValueReader
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312702286);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.FontFamily;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return new OptionList();
    }

    public override Registry<ValueBase> GetLookup()
    {
        return null;
    }

    public override ValueBase CreateExpression(Context2 begin, ParseContext font)
    {
        var list = new System.Collections.Generic.List<ValueBase>();
        var stringBuilder = new System.Text.StringBuilder();
        do
        {
            switch (begin.__n80708e398471d57e748d29e4())
            {
                case 0:
                    {
                        if (stringBuilder.Length > 0)
                        {
                            // A fresh builder keeps the closed name from running into the next
                            // one.
                            list.Add(TextToken.CreateAlternate(stringBuilder.ToString()));
                            stringBuilder = new System.Text.StringBuilder();
                        }

                        break;
                    }

                case 12:
                    {
                        // Returning here discards any names gathered so far.
                        return ValueCatalog.StandardProperties.bvie;
                    }

                case 35:
                    {
                        if (stringBuilder.Length > 0)
                        {
                            // Words after the first are separated by one space.
                            stringBuilder.Append(' ').Append(begin.GetStringValue());
                        }
                        else
                        {
                            stringBuilder.Append(begin.GetStringValue());
                        }

                        break;
                    }

                case 36:
                    {
                        list.Add(TextToken.CreateAlternate(begin.GetStringValue()));
                        break;
                    }

                default:
                    {
                        throw CreateFontByCode(begin.__n80708e398471d57e748d29e4());
                    }
            }
        }
        while ((begin = begin.__n3e50055970a61cd72dff2346()) != null);
        // A name still open when the chain ends is added last. The kind-35 tokens Times, New and
        // Roman yield the single alternate "Times New Roman".
        if (stringBuilder.Length > 0)
        {
            list.Add(TextToken.CreateAlternate(stringBuilder.ToString()));
        }

        return new OptionList(list);
    }
}
