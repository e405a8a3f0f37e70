/// <summary>
/// Converts PseudoElementKind values to and from their text names. Encode maps each of sixteen
/// kinds to a decoded string and throws for anything else. TryParse reverses the mapping: it
/// narrows on input length, then on one character, and then compares in full against the same
/// decoded string that Encode returns for that kind. Input that matches nothing, including null,
/// yields Undefined and false.
/// </summary>
internal sealed class PseudoSelectorNames : ValueConverter<PseudoElementKind>
{
    /// <summary>
    /// Each string id here reappears in TryParse for the same kind, so changing one side without
    /// the other breaks the round trip between the two methods.
    /// </summary>
    public override sealed string Encode(PseudoElementKind value)
    {
        switch (value)
        {
            case PseudoElementKind.FirstLine:
                return StringDecoder.DecodeString(312698979);

            case PseudoElementKind.FirstLetter:
                return StringDecoder.DecodeString(312698992);

            case PseudoElementKind.After:
                return StringDecoder.DecodeString(312698911);

            case PseudoElementKind.Before:
                return StringDecoder.DecodeString(312698899);

            case PseudoElementKind.First:
                return StringDecoder.DecodeString(312698335);

            case PseudoElementKind.Left:
                return StringDecoder.DecodeString(312694368);

            case PseudoElementKind.Right:
                return StringDecoder.DecodeString(312694391);

            case PseudoElementKind.Link:
                return StringDecoder.DecodeString(312698916);

            case PseudoElementKind.Visited:
                return StringDecoder.DecodeString(312698939);

            case PseudoElementKind.Focus:
                return StringDecoder.DecodeString(312699853);

            case PseudoElementKind.Active:
                return StringDecoder.DecodeString(312698267);

            case PseudoElementKind.Hover:
                return StringDecoder.DecodeString(312699841);

            case PseudoElementKind.Target:
                return StringDecoder.DecodeString(312699861);

            case PseudoElementKind.Default:
                return StringDecoder.DecodeString(312692949);

            case PseudoElementKind.Selection:
                return StringDecoder.DecodeString(312699878);

            case PseudoElementKind.Marker:
                return StringDecoder.DecodeString(312699894);
        }

        // Reached for any value without a case, including Undefined and any out-of-range integer
        // cast to the enum, which C# permits.
        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Trace for a five-character input: its third character selects at most one candidate, and
    /// only that candidate's string is decoded and compared. On equality the kind is returned with
    /// true.
    /// </summary>
    public override bool TryParse(string txt, out PseudoElementKind value)
    {
        // Null skips all matching and falls through to the Undefined result at the end, so null is
        // an ordinary failure, not an exception.
        if (txt != null)
        {
            int length = txt.Length;

            // The length selects a group of one to five candidates, so most non-matching text is
            // rejected before any string is decoded or compared.
            switch (length)
            {
                // Lengths 10, 12 and 9 each have a single candidate, so the full comparison alone
                // decides.
                case 10:
                    // String == is an ordinal, case-sensitive comparison, so text that differs
                    // only in letter case does not match.
                    if (txt == StringDecoder.DecodeString(312698979))
                    {
                        value = PseudoElementKind.FirstLine;
                        return true;
                    }
                    break;

                case 12:
                    if (txt == StringDecoder.DecodeString(312698992))
                    {
                        value = PseudoElementKind.FirstLetter;
                        return true;
                    }
                    break;

                case 6:
                    // Six-character candidates are told apart by their first character. A text
                    // whose first character is not listed stops here without any comparison.
                    switch (txt[0])
                    {
                        // The case labels are lowercase literals, so an input with an uppercase
                        // first letter fails here, before the comparison.
                        case 'b':
                            if (txt == StringDecoder.DecodeString(312698899))
                            {
                                value = PseudoElementKind.Before;
                                return true;
                            }
                            break;

                        case 'a':
                            if (txt == StringDecoder.DecodeString(312698267))
                            {
                                value = PseudoElementKind.Active;
                                return true;
                            }
                            break;

                        case 't':
                            if (txt == StringDecoder.DecodeString(312699861))
                            {
                                value = PseudoElementKind.Target;
                                return true;
                            }
                            break;

                        case 'm':
                            if (txt == StringDecoder.DecodeString(312699894))
                            {
                                value = PseudoElementKind.Marker;
                                return true;
                            }
                            break;
                    }
                    break;

                case 5:
                    // The five-character candidates are split on the third character, index 2,
                    // which the length check guarantees exists.
                    switch (txt[2])
                    {
                        case 't':
                            if (txt == StringDecoder.DecodeString(312698911))
                            {
                                value = PseudoElementKind.After;
                                return true;
                            }
                            break;

                        case 'r':
                            if (txt == StringDecoder.DecodeString(312698335))
                            {
                                value = PseudoElementKind.First;
                                return true;
                            }
                            break;

                        case 'g':
                            if (txt == StringDecoder.DecodeString(312694391))
                            {
                                value = PseudoElementKind.Right;
                                return true;
                            }
                            break;

                        case 'c':
                            if (txt == StringDecoder.DecodeString(312699853))
                            {
                                value = PseudoElementKind.Focus;
                                return true;
                            }
                            break;

                        case 'v':
                            if (txt == StringDecoder.DecodeString(312699841))
                            {
                                value = PseudoElementKind.Hover;
                                return true;
                            }
                            break;
                    }
                    break;

                case 4:
                    // Index 1 separates the two four-character candidates, and length 4 makes that
                    // index valid.
                    switch (txt[1])
                    {
                        case 'e':
                            if (txt == StringDecoder.DecodeString(312694368))
                            {
                                value = PseudoElementKind.Left;
                                return true;
                            }
                            break;

                        case 'i':
                            if (txt == StringDecoder.DecodeString(312698916))
                            {
                                value = PseudoElementKind.Link;
                                return true;
                            }
                            break;
                    }
                    break;

                case 7:
                    // Seven-character candidates split on the first character, as the
                    // six-character group does.
                    switch (txt[0])
                    {
                        case 'v':
                            if (txt == StringDecoder.DecodeString(312698939))
                            {
                                value = PseudoElementKind.Visited;
                                return true;
                            }
                            break;

                        case 'd':
                            if (txt == StringDecoder.DecodeString(312692949))
                            {
                                value = PseudoElementKind.Default;
                                return true;
                            }
                            break;
                    }
                    break;

                case 9:
                    if (txt == StringDecoder.DecodeString(312699878))
                    {
                        value = PseudoElementKind.Selection;
                        return true;
                    }
                    break;
            }
        }

        // Every unmatched path, whether it fails on length, on character or on the final
        // comparison, breaks out to here. The out parameter must be assigned before returning
        // false.
        value = PseudoElementKind.Undefined;
        return false;
    }
}
