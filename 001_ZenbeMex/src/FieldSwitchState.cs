using System;

/// <summary>
/// Maps field codes, attribute values or a node name with an index onto a numbering or bullet code
/// with two flags. Each factory either returns a new instance for a recognized input or the shared
/// Default. Default has code None and both flags false. Instances cannot change after construction
/// because all setters are private.
/// </summary>
internal sealed class FieldSwitchState
{
    private FieldSwitchState(nio code, bool flagged, bool inverted)
    {
        SetCode(code);
        SetFlagged(flagged);
        // The inverted flag is kept only when the state is flagged. As a result, an unflagged
        // state is never inverted.
        SetInverted(IsFlagged() & inverted);
    }

    internal static FieldSwitchState FromFieldWithIndex(IEditableNameTree tree, int index)
    {
        // Reads the name from the tree itself and passes inverted as true. FromNestedField instead
        // reads from the node returned by agtp() and passes false.
        return FromName(tree.Value(), index, true);
    }

    internal static FieldSwitchState FromNestedField(IEditableNameTree tree, int index)
    {
        return FromName(((INameTree)tree).agtp().Value(), index, false);
    }

    internal static FieldSwitchState ParseFieldCode(PropertyBag2 properties)
    {
        // The property value is lowercased, so these matches ignore case. A missing property
        // yields Default.
        string text = properties.byxv(StringTable.cgza(1247614355))?.ToLowerInvariant();
        if (text != null)
        {
            // Candidates are narrowed by length and then by one distinguishing character before
            // the full string comparison. Any value that fails every comparison falls through to
            // Default.
            switch (text.Length)
            {
                case 4:
                    if (text == StringTable.cgza(1247738811))
                    {
                        return new FieldSwitchState(nio.Disc, true, true);
                    }
                    break;
                case 6:
                    switch (text[0])
                    {
                        case 'c':
                            if (text == StringTable.cgza(1247257198))
                            {
                                return new FieldSwitchState(nio.Circle, true, true);
                            }
                            break;
                        case 's':
                            if (text == StringTable.cgza(1247208862))
                            {
                                return new FieldSwitchState(nio.Square, true, true);
                            }
                            break;
                    }
                    break;
                case 7:
                    if (text == StringTable.cgza(1247136160))
                    {
                        return new FieldSwitchState(nio.Arabic, true, true);
                    }
                    break;
                case 11:
                    // Among 11-character values, the character at index 6 picks the group of two
                    // possible matches.
                    switch (text[6])
                    {
                        case 'a':
                            if (text == StringTable.cgza(1247609962))
                            {
                                return new FieldSwitchState(nio.LowerLetter, true, true);
                            }
                            if (text == StringTable.cgza(1247609944))
                            {
                                return new FieldSwitchState(nio.UpperLetter, true, true);
                            }
                            break;
                        case 'l':
                            if (text == StringTable.cgza(1247609872))
                            {
                                return new FieldSwitchState(nio.LowerLetter, true, true);
                            }
                            if (text == StringTable.cgza(1247609862))
                            {
                                return new FieldSwitchState(nio.UpperLetter, true, true);
                            }
                            break;
                        case 'r':
                            if (text == StringTable.cgza(1247609934))
                            {
                                return new FieldSwitchState(nio.LowerRoman, true, true);
                            }
                            if (text == StringTable.cgza(1247609916))
                            {
                                return new FieldSwitchState(nio.UpperRoman, true, true);
                            }
                            break;
                    }
                    break;
            }
        }
        return FieldSwitchState.Default;
    }

    internal static FieldSwitchState ParseFieldValue(IEditableNameTree tree)
    {
        // Unlike ParseFieldCode, this value is not lowercased, so single characters are matched
        // case-sensitively.
        string text = ((INameTree)tree).agtp(StringTable.cgza(1247136171));
        if (text != null)
        {
            switch (text.Length)
            {
                case 1:
                    // '1' gives Arabic, 'a' and 'A' give lower and upper letters, and 'i' and 'I'
                    // give lower and upper roman. Any other single character gives Default.
                    switch (text[0])
                    {
                        case '1':
                            return new FieldSwitchState(nio.Arabic, true, true);
                        case 'a':
                            return new FieldSwitchState(nio.LowerLetter, true, true);
                        case 'A':
                            return new FieldSwitchState(nio.UpperLetter, true, true);
                        case 'i':
                            return new FieldSwitchState(nio.LowerRoman, true, true);
                        case 'I':
                            return new FieldSwitchState(nio.UpperRoman, true, true);
                    }
                    break;
                case 4:
                    if (text == StringTable.cgza(1247738811))
                    {
                        return new FieldSwitchState(nio.Disc, true, true);
                    }
                    break;
                case 6:
                    switch (text[0])
                    {
                        case 'c':
                            if (text == StringTable.cgza(1247257198))
                            {
                                return new FieldSwitchState(nio.Circle, true, true);
                            }
                            break;
                        case 's':
                            if (text == StringTable.cgza(1247208862))
                            {
                                return new FieldSwitchState(nio.Square, true, true);
                            }
                            break;
                    }
                    break;
            }
        }
        return FieldSwitchState.Default;
    }

    private static FieldSwitchState FromName(string name, int index, bool inverted)
    {
        // Only two names are recognized, and any other name gives Default.
        if (name != StringTable.cgza(1247618092) && name != StringTable.cgza(1247618101))
        {
            return FieldSwitchState.Default;
        }
        if (name == StringTable.cgza(1247618092))
        {
            return new FieldSwitchState(nio.Arabic, true, inverted);
        }
        if (name != StringTable.cgza(1247618101))
        {
            return FieldSwitchState.Default;
        }
        // For the bullet name, index 0 gives Disc, index 1 gives Circle and every other index,
        // including negative ones, gives Square.
        if (index == 0)
        {
            return new FieldSwitchState(nio.Disc, true, inverted);
        }
        if (index != 1)
        {
            return new FieldSwitchState(nio.Square, true, inverted);
        }
        return new FieldSwitchState(nio.Circle, true, inverted);
    }

    /// <summary>
    /// True only for the five ordered numbering codes. None, the bullet codes and any unlisted
    /// value give false.
    /// </summary>
    internal bool IsSimpleCode()
    {
        switch (GetCode())
        {
            case nio.Arabic:
            case nio.LowerLetter:
            case nio.UpperLetter:
            case nio.LowerRoman:
            case nio.UpperRoman:
                return true;
            case nio.None:
            case nio.Disc:
            case nio.Circle:
            case nio.Square:
                return false;
        }
        return false;
    }

    internal nio GetCode()
    {
        return code;
    }

    private void SetCode(nio value)
    {
        code = value;
    }

    internal bool IsFlagged()
    {
        return flagged;
    }

    private void SetFlagged(bool value)
    {
        flagged = value;
    }

    internal bool IsInverted()
    {
        return inverted;
    }

    private void SetInverted(bool value)
    {
        inverted = value;
    }

    private nio code;

    private bool flagged;

    private bool inverted;

    /// <summary>
    /// Shared instance returned for every unrecognized input, so callers may get the same object
    /// back many times.
    /// </summary>
    internal static readonly FieldSwitchState Default = new FieldSwitchState(nio.None, false, false);
}
