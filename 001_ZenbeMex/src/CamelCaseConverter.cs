/*
 * Lower-cases the leading run of capitals in a name to give camel case. Null, empty and
 * lowercase-initial names come back unchanged. ConvertName copies the name into a char array,
 * passes it to LowerLeadingCapitals as an ArraySlice<char>, and builds the result from that array.
 */
using System;

internal sealed class CamelCaseConverter : NameConverterBase
{
    public CamelCaseConverter()
    {
    }

    public override string ConvertName(string name)
    {
        if (string.IsNullOrEmpty(name) || !char.IsUpper(name[0]))
        {
            return name;
        }

        char[] array = name.ToCharArray();
        LowerLeadingCapitals((ArraySlice<char>)array);
        return new string(array);
    }

    private static void LowerLeadingCapitals(ArraySlice<char> chars)
    {
        int i = 0;
        // The first character is always lowered. The capital just before a lowercase letter stays
        // upper, and a capital just before a space is lowered and ends the work: XMLParser gives
        // xmlParser, ID gives id, and AB CD gives ab CD.
        while (i < chars.GetLength() && (i != 1 || char.IsUpper(chars[i])))
        {
            bool hasNext = i + 1 < chars.GetLength();
            if (i > 0 && hasNext && !char.IsUpper(chars[i + 1]))
            {
                if (chars[i + 1] != ' ')
                {
                    break;
                }

                chars[i] = char.ToLowerInvariant(chars[i]);
                return;
            }

            chars[i] = char.ToLowerInvariant(chars[i]);
            i++;
        }
    }
}
