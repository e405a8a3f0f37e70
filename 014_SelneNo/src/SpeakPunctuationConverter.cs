/*
 * Converts SpeakPunctuation values to and from two names in the string table, using the same ids
 * in both directions. ToString throws for any other member. TryParse lowercases its input and,
 * when nothing matches, throws ArgumentException with a different message instead of returning
 * false.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class SpeakPunctuationConverter : EnumConverterBase<SpeakPunctuation>
{
    public SpeakPunctuationConverter()
    {
    }
    public override string ToString(SpeakPunctuation obj)
    {
        switch (obj)
        {
            case SpeakPunctuation.Code:
                return StringTable.GetString(1522938195);
            case SpeakPunctuation.None:
                return StringTable.GetString(1522926715);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string property, out SpeakPunctuation result)
    {
        string str = property.ToLower();
        if (str == StringTable.GetString(1522938195))
        {
            result = SpeakPunctuation.Code;
            return true;
        }
        else if (str == StringTable.GetString(1522926715))
        {
            result = SpeakPunctuation.None;
            return true;
        }
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
