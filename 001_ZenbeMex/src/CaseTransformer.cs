/// <summary>
/// Rewrites the characters of a FieldValue2 according to a CaseStyle. The text is copied into a
/// RunBuilder2, chosen positions are replaced through SetAt or rebuilt with AppendChar while each
/// source tkv is carried along, and Snapshot returns the new value.
/// </summary>
internal static class CaseTransformer
{
    /// <summary>
    /// None returns the input unchanged, and any CaseStyle value not listed throws
    /// InvalidOperationException instead of passing the text through.
    /// </summary>
    internal static FieldValue2 ApplyTransform(FieldValue2 value, CaseStyle formatTypes)
    {
        return formatTypes switch
        {
            CaseStyle.Upper => value.exmr(),
            CaseStyle.Lower => value.exmt(),
            CaseStyle.TitleCase => ToTitleCase(value),
            CaseStyle.FirstCapital => CapitalizeFirst(value),
            CaseStyle.FullWidth => ToFullWidth(value),
            CaseStyle.None => value,
            _ => throw new System.InvalidOperationException(StringTable2.Lookup(-2076746540)),
        };
    }

    private static FieldValue2 ToTitleCase(FieldValue2 input)
    {
        if (input is null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076829766));
        }

        // The flag becomes true once the first character of a stretch not matched by
        // StringHelper.brqf has been converted, and any brqf match resets it. With s a character
        // matching brqf, "absxy" gets effn on a and x and effp on b and y.
        bool flag = false;
        RunBuilder2 builder = new RunBuilder2(input);
        for (int i = 0; i < builder.Length(); i++)
        {
            tkv tkv = builder.GetAt(i);
            if (StringHelper.brqf(tkv.GetSymbol()))
            {
                flag = false;
            }
            else if (!flag)
            {
                builder.SetAt(i, tkv.effn());
                flag = true;
            }
            else
            {
                builder.SetAt(i, tkv.effp());
            }
        }

        return builder.Snapshot();
    }

    private static FieldValue2 CapitalizeFirst(FieldValue2 input)
    {
        if (input is null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076829769));
        }

        RunBuilder2 builder = new RunBuilder2(input);
        for (int i = 0; i < builder.Length(); i++)
        {
            tkv tkv = builder.GetAt(i);
            // Only the first character not matched by brqf is converted with effn. Leading brqf
            // matches and everything after that character are kept.
            if (!StringHelper.brqf(tkv.GetSymbol()))
            {
                builder.SetAt(i, tkv.effn());
                break;
            }
        }

        return builder.Snapshot();
    }

    private static FieldValue2 ToFullWidth(FieldValue2 input)
    {
        // When anu.aegg accepts the input, FieldValue2.exmj is returned without building anything.
        if (anu.aegg(input))
        {
            return FieldValue2.exmj;
        }

        RunBuilder2 builder = new RunBuilder2();
        foreach (ICharCursor item in input)
        {
            char c = item.GetSymbol();
            // Characters 0x21 to 0x7E map to 0xFF00 | (c - 32). For 'A' (0x41), c - 32 is 0x21,
            // giving U+FF21. A space becomes U+3000, and every other character is appended as it
            // was.
            if (c > ' ' && c < '\u007f')
            {
                builder.AppendChar((char)(0xFF00u | (uint)(c - 32)), (tkv)item);
            }
            else if (c == ' ')
            {
                builder.AppendChar('\u3000', (tkv)item);
            }
            else
            {
                builder.Append((tkv)item);
            }
        }

        return builder.Snapshot();
    }
}
