/// <summary>
/// Checks tags read through the state's reader. A fixed set of control words raises a major
/// formatting-loss warning that carries the supplied value. One named tag has its attributes read
/// into a new vhs object, which is appended to the token's collection. The base class creates
/// per-run state through CreateState and calls the two Try methods. Each method returns true only
/// when it acted on the tag.
/// </summary>
internal sealed class FormattingLossChecker : rov<rvd>
{
    public FormattingLossChecker()
    {
    }

    protected override rvd CreateState()
    {
        return new rvd();
    }

    protected override bool TryWarnOnTag(DocumentContext9 state, rvd token, string value)
    {
        string controlWord = state.eofa().GetLocalName();
        // Dispatches first on length, then on the first character where two candidates share a
        // length, and only then compares the full string. A null name has a null length, falls to
        // default and returns false.
        switch (controlWord?.Length)
        {
            case 8:
            {
                switch (controlWord[0])
                {
                    case 'd':
                        if (!(controlWord == StringTable2.Lookup(-2076231904)))
                        {
                            return false;
                        }
                        break;

                    case 'm':
                        if (!(controlWord == StringTable2.Lookup(-2076431387)))
                        {
                            return false;
                        }
                        break;

                    default:
                        return false;
                }
                break;
            }

            case 17:
            {
                switch (controlWord[0])
                {
                    case 'l':
                        if (!(controlWord == StringTable2.Lookup(-2076301492)))
                        {
                            return false;
                        }
                        break;

                    case 's':
                        if (!(controlWord == StringTable2.Lookup(-2076301452)))
                        {
                            return false;
                        }
                        break;

                    default:
                        return false;
                }
                break;
            }

            case 12:
                if (!(controlWord == StringTable2.Lookup(-2076301473)))
                {
                    return false;
                }
                break;

            case 11:
                if (!(controlWord == StringTable2.Lookup(-2076301412)))
                {
                    return false;
                }
                break;

            case 16:
                if (!(controlWord == StringTable2.Lookup(-2076301438)))
                {
                    return false;
                }
                break;

            case 4:
                if (!(controlWord == StringTable2.Lookup(-2076726193)))
                {
                    return false;
                }
                break;

            case 18:
                if (!(controlWord == StringTable2.Lookup(-2076301397)))
                {
                    return false;
                }
                break;

            default:
                return false;
        }

        // Reached only when the name matched one of the listed words; every other path has already
        // returned false.
        state.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, value);
        return true;
    }


    protected override bool TryHandleSpecialTag(DocumentContext9 state, rvd token)
    {
        // Only this one tag name is handled; any other name returns false without touching the
        // reader.
        if (state.eofa().GetLocalName() != StringTable2.Lookup(-2076940140))
        {
            return false;
        }

        ReadSpecialTag(state, token);
        return true;
    }

    private static void ReadSpecialTag(DocumentContext9 state, rvd token)
    {
        var duaType = new vhs();
        PathDataStream reader = state.eofa();

        // Walks the element's attributes, sorting each one by its local name.
        while (reader.HasAttributes())
        {
            string controlWord = reader.GetLocalName();
            if (controlWord == StringTable2.Lookup(-2076358316))
            {
                duaType.emzc(reader.GetValue());
            }
            else if (controlWord == StringTable2.Lookup(-2076847359))
            {
                duaType.emzd(reader.GetValue());
            }
            else if (controlWord == StringTable2.Lookup(-2076301358))
            {
                // Another attribute name feeds the same emzc setter, but through its boolean
                // overload.
                duaType.emzc(reader.ValueBool());
            }
            else if (controlWord == StringTable2.Lookup(-2076940153))
            {
                // This attribute is not stored; it raises a formatting-loss warning that names the
                // enclosing tag.
                state.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076940140));
            }
            else
            {
                // Any unrecognized attribute is reported with the tag name and the attribute's own
                // name.
                state.eoes(StringTable2.Lookup(-2076940140), reader.GetLocalName());
            }
        }

        // The vhs object is appended even when no attribute was recognized, so it may carry only
        // default values.
        token.duoa()
                  .Add(duaType);
    }
}
