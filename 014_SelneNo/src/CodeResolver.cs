/// <summary>
/// Maps a code string to 1 or 3 by comparing it with fixed string table entries; anything
/// unmatched, null included, ends in an ArgumentException whose message embeds the code.
/// </summary>
internal static class CodeResolver
{
    public static int ResolveCode(string code)
    {
        if (code != null)
        {
            // Switching on length first means each input is compared only with entries of the same
            // length; lengths 3, 8, 12 and 15 can yield 3, and lengths 11 and 13 yield 1.
            switch (code.Length)
            {
                case 3:
                    if (code == StringTable.GetString(1523012349))
                    {
                        return 3;
                    }

                    break;

                case 8:
                    if (code == StringTable.GetString(1523012327))
                    {
                        return 3;
                    }

                    break;

                case 11:
                    if (code == StringTable.GetString(1523012133))
                    {
                        return 1;
                    }

                    if (code == StringTable.GetString(1523012119))
                    {
                        return 1;
                    }

                    break;

                case 12:
                    if (code == StringTable.GetString(1523012308))
                    {
                        return 3;
                    }

                    break;

                case 13:
                    if (code == StringTable.GetString(1523012097))
                    {
                        return 1;
                    }

                    break;

                case 15:
                    if (code == StringTable.GetString(1523012289))
                    {
                        return 3;
                    }

                    if (code == StringTable.GetString(1523012287))
                    {
                        return 3;
                    }

                    break;
            }
        }

        // Reached by null, by a length with no case, and by a listed length whose text matches no
        // entry.
        throw new System.ArgumentException(string.Format(StringTable.GetString(1523012245), code));
    }
}
