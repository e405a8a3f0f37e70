/// <summary>
/// Name helpers: lookups and index checks on an ssa collection, slicing of dotted heading names
/// around an index, a reserved-prefix test, and a character filter for names.
/// </summary>
internal static class NameHelper
{
    internal static bool TryGetValue(ssa collection, string name, out object value)
    {
        return collection.ssa1RIe(collection.ssa1RId(name), out value);
    }

    internal static bool IsValidIndex(ssa collection, int index)
    {
        return (index >= 0) && (index < collection.c);
    }

    internal static int FindNextDot(string headingName, int postPartindex)
    {
        // Searches after postPartindex and returns -1 when no later dot exists.
        return headingName.IndexOf('.', postPartindex + 1);
    }

    internal static string GetPrefix(string headingName, int postPartindex)
    {
        return headingName.Substring(0, postPartindex);
    }

    internal static string GetSuffix(string headingName, int separatorIndex)
    {
        // With -1 the whole name is returned; "a.b.c" with 1 gives "b.c".
        return separatorIndex != -1 ? headingName.Substring(separatorIndex + 1) : headingName;
    }

    internal static bool HasReservedPrefix(string name)
    {
        return VO.aa(name, iEb.i(-613171871));
    }

    internal static string MakeValidName(string name)
    {
        System.Text.StringBuilder validName = new System.Text.StringBuilder(name.Length);

        // Tab, space, '!' and '`' become '_', and other characters that are neither letters,
        // digits nor '_' are dropped, so "a b!c-d" gives "a_b_cd".
        foreach (char c in name)
        {
            switch (c)
            {
                case '\t':
                case ' ':
                case '!':
                case '`':
                    validName.Append('_');
                    break;

                default:
                    if (char.IsLetterOrDigit(c) || (c == '_'))
                        validName.Append(c);
                    break;
            }
        }

        return validName.ToString();
    }
}
