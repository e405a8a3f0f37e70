/*
 * Builds one list from RTF tokens and passes it to the reader's list store. Read fills a new P0a
 * in two passes over the reader's token source: attributes first, then nested content. The list is
 * registered only after both passes finish, together with reader.W() and true.
 */
using ZenbeMex;

/// <summary>
/// Helper class which reads RTF list data.
/// </summary>
internal static class R0a
{
    /// <summary>
    /// Reads one list data.
    /// </summary>
    internal static void Read(X0a reader)
    {
        P0a list = new P0a();
        ReadListAttributes(reader, list);
        ReadListContent(reader, list);
        reader.pb().h(list, reader.W(), true);
    }

    private static void ReadListContent(X0a reader, P0a list)
    {
        V0a tokens = reader.nb();
        // The loop runs while d accepts the current token. One keyword reads a nested entry
        // through Q0a, two others store values read by w0a.a, and any other token goes to Lua1RIg.
        while (tokens.d(iEb.i(-612395963)))
        {
            string keyword = tokens.z();
            if (keyword == iEb.i(-612603141))
            {
                Q0a.b(reader, list);
                continue;
            }
            if (keyword == iEb.i(-612609036))
            {
                list.s(w0a.a(reader, keyword));
                continue;
            }
            if (keyword == iEb.i(-612609063))
            {
                list.t(w0a.a(reader, keyword));
                continue;
            }
            tokens.Lua1RIg();
        }
    }

    private static void ReadListAttributes(X0a reader, P0a list)
    {
        V0a tokens = reader.nb();
        while (tokens.r())
        {
            if (tokens.z() == iEb.i(-612926691))
            {
                list.e(tokens.B());
                continue;
            }
            if (tokens.z() == iEb.i(-612609078))
            {
                // This keyword is not applied to the list; it only records a major formatting-loss
                // warning.
                reader.la(WarningType.MajorFormattingLoss, false, iEb.i(-612609219));
            }
        }
    }
}
