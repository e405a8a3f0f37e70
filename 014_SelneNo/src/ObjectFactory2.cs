/// <summary>
/// Turns a name into a new object. It narrows the candidates by the name's length and, for lengths
/// 7, 4 and 8, by one character, then returns a new instance of one of fourteen NamedObject types
/// only on an exact match with a decoded string. Any other name yields a new StringListHolder, and
/// the reported name is replaced with a decoded fallback.
/// </summary>
internal static class ObjectFactory2
{
    public static NamedObject CreateFromName(System.String codecName, out System.String canonicalName)
    {
        // A null name throws ArgumentNullException before the output is assigned.
        if (codecName == null) throw new System.ArgumentNullException(StringDecoder.DecodeString(312853002));
        // The output is set to the input first, so it has a value on every path and stays equal to
        // the input whenever a match returns.
        canonicalName = codecName;
        // The switches only pick which decoded string to compare against. The == test is ordinal
        // and case-sensitive, so a name that passes the switches but differs in any character
        // still reaches the fallback.
        switch (codecName.Length)
        {
            case 7:
                switch (codecName[0])
                {
                    case 'e':
                        if (codecName == StringDecoder.DecodeString(312997708))
                            return new NamedObject02();
                        break;
                    case 'p':
                        if (codecName == StringDecoder.DecodeString(312812262))
                            return new NamedObject06();
                        break;
                    case 'r':
                        if (codecName == StringDecoder.DecodeString(312817122))
                            return new NamedObject13();
                        break;
                }
                break;
            case 4:
                // Names of length 4 are split by their third character, not their first.
                switch (codecName[2])
                {
                    case 'c':
                        if (codecName == StringDecoder.DecodeString(312675148))
                            return new NamedObject03();
                        break;
                    case 'n':
                        if (codecName == StringDecoder.DecodeString(312817032))
                            return new NamedObject04();
                        break;
                    case 't':
                        if (codecName == StringDecoder.DecodeString(312812243))
                            return new NamedObject07();
                        break;
                    case 'x':
                        if (codecName == StringDecoder.DecodeString(312696058))
                            return new NamedObject08();
                        break;
                    case 'e':
                        if (codecName == StringDecoder.DecodeString(312816354))
                            return new NamedObject10();
                        break;
                }
                break;
            case 8:
                switch (codecName[0])
                {
                    case 'a':
                        if (codecName == StringDecoder.DecodeString(312817067))
                            return new NamedObject12();
                        break;
                    case 'p':
                        if (codecName == StringDecoder.DecodeString(312812553))
                            return new NamedObject05();
                        break;
                    case 't':
                        if (codecName == StringDecoder.DecodeString(312852993))
                            return new NamedObject11();
                        break;
                }
                break;
            // Lengths 6, 5 and 3 each have a single candidate, which is compared directly.
            case 6:
                if (codecName == StringDecoder.DecodeString(312698024))
                    return new NamedObject01();
                break;
            case 5:
                if (codecName == StringDecoder.DecodeString(312817140))
                    return new NamedObject09();
                break;
            case 3:
                if (codecName == StringDecoder.DecodeString(312812847))
                    return new NamedObject14();
                break;
        }

        // Reached for every length outside 3 to 8 and for every failed comparison.
        canonicalName = StringDecoder.DecodeString(312853008);
        return new StringListHolder();
    }
}
