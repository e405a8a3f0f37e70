/*
 * Converts between the six Codec values and resource strings, tying each value to one string id
 * that both directions use. Encode throws ArgumentException for any other Codec value. TryParse
 * lowercases its input and throws instead of returning false when nothing matches.
 */
using System;

internal sealed class EnumNameParser : EnumConverterBase<Codec>
{
    public override string Encode(Codec g)
    {
        if (g != Codec.Kind0)
        {
            if (g != Codec.Kind1)
            {
                if (g != Codec.Kind2)
                {
                    if (g != Codec.Kind3)
                    {
                        if (g != Codec.Kind4)
                        {
                            if (g == Codec.Kind5)
                            {
                                return ResourceStrings2.GetString(-923519046);
                            }

                            // Reached by undefined enum values, such as an integer cast to Codec
                            // outside the six kinds.
                            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
                        }

                        return ResourceStrings2.GetString(-923519060);
                    }

                    return ResourceStrings2.GetString(-923519013);
                }

                return ResourceStrings2.GetString(-923519031);
            }

            return ResourceStrings2.GetString(-923519036);
        }

        return ResourceStrings2.GetString(-923518991);
    }

    public override bool TryParse(string value, out Codec g)
    {
        // ToLower uses the current culture, and a null value throws NullReferenceException here.
        // Matches succeed only against resource strings that are already lowercase.
        string text = value.ToLower();
        string text2 = text;
        if (text2 == ResourceStrings2.GetString(-923518991))
        {
            g = Codec.Kind0;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923519036))
        {
            g = Codec.Kind1;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923519031))
        {
            g = Codec.Kind2;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923519013))
        {
            g = Codec.Kind3;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923519060))
        {
            g = Codec.Kind4;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923519046))
        {
            g = Codec.Kind5;
            return true;
        }

        // TryParse never returns false, so callers must catch ArgumentException for unknown text.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
