/// <summary>
/// Writes field-code arguments and switches into a field through a DocumentBuilder opened on
/// field.V3().o(), and removes them by deleting their RUF ranges. Each insertion first places the
/// builder with MoveToFieldEnd, MoveToFirstSwitch or MoveAfterLastArgument and then writes. Where
/// the builder lands decides whether the YFP.O(-745843992) text goes before or after each written
/// piece. Every non-null argument passes through Escape. Escape puts a backslash before backslashes
/// and before characters that YUh.l accepts, then wraps the result in double quotes when quoting is
/// forced, the result is empty or the value contains whitespace.
/// </summary>
internal static class FieldCodeArguments
{
    internal static string QuoteArgument(string value)
    {
        return Escape(value, false, false);
    }

    internal static string QuoteArgument(string value, bool forceQuotes)
    {
        return Escape(value, false, forceQuotes);
    }

    private static string Escape(string value, bool noQuotes, bool forceQuotes)
    {
        // A null value throws here on value.Length; WriteArgument writes its own text for null
        // before Escape is reached.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(value.Length);
        bool hasWhiteSpace = false;
        // Escape special characters and backslash characters with a backslash.
        foreach (char ch in value)
        {
            // Backslashes are doubled in place, so an input of a\b comes out as a\\b, unquoted.
            if (YUh.l(ch) || ch == '\\')
                builder.Append('\\');

            builder.Append(ch);

            hasWhiteSpace |= char.IsWhiteSpace(ch);
        }

        // Do not quote the string when the caller specifies so.
        if (!noQuotes)
        {
            // An input of a b comes out as "a b", and an empty input becomes "" so an empty
            // argument still leaves text behind; noQuotes overrides every case, forceQuotes
            // included.
            if ((forceQuotes || builder.Length == 0) || hasWhiteSpace)
                builder.Insert(0, '"').Append('"');
        }

        return builder.ToString();
    }

    internal static void InsertSwitch(BUh field, string switchName, string argument)
    {
        // Names for which UUW.N returns true go ahead of the existing switches; all others are
        // appended at the field end.
        if (UUW.N(switchName))
        {
            InsertSwitchBeforeArguments(field, switchName, argument);
            return;
        }

        AppendSwitch(field, switchName, argument);
    }

    private static void InsertSwitchBeforeArguments(BUh field, string switchName, string argument)
    {
        // With field.M3() empty the code appends rather than moving to W(0).
        if (field.M3().Count == 0)
        {
            AppendSwitch(field, switchName, argument);
            return;
        }

        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(field.V3().o());
        MoveToFirstSwitch(field, builder);
        builder.Write(switchName);
        if (argument != null)
            WriteArgument(builder, true, argument, false);

        // The builder sits at the start of the switch it was moved to, so this trailing text keeps
        // the new switch apart from that one.
        builder.Write(YFP.O(-745843992));
    }

    private static void AppendSwitch(BUh field, string switchName, string argument)
    {
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(field.V3().o());
        MoveToFieldEnd(field, builder);
        builder.Write(string.Format(YFP.O(-746048787), switchName));
        if (argument != null)
            WriteArgument(builder, true, argument, false);
    }

    /// <summary>
    /// When fieldSwitch.m() is null only b() is removed; otherwise one range from the start of b()
    /// to m().M().s() is built and removed in a single deletion.
    /// </summary>
    internal static void DeleteSwitch(UUW fieldSwitch)
    {
        (fieldSwitch.m() == null ? fieldSwitch.b() : new RUF(fieldSwitch.b().y(), fieldSwitch.m().M().s())).O();
    }

    internal static void InsertArguments(BUh field, string[] arguments, bool leaveLastUnquoted)
    {
        bool writeSeparator = false;
        bool joinArguments = false;
        bool moved = false;

        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(field.V3().o());

        // Two layouts result, with S as the YFP.O(-745843992) text. If the builder lands before a
        // following node, each argument is written and then followed by S; otherwise it goes to
        // the field end and S comes before each argument. Inserting x and y gives x S y S in the
        // first case and S x S y in the second.
        if (field.M3().Count != 0)
        {
            moved = MoveAfterLastArgument(field, builder);
            joinArguments = moved;
        }

        if (!moved)
        {
            MoveToFieldEnd(field, builder);
            writeSeparator = true;
        }

        for (int index = 0; index < arguments.Length; index++)
        {
            string argument = arguments[index];

            // Only the last argument can skip quoting, and backslash escaping still applies to it.
            bool noQuotes = leaveLastUnquoted && index == arguments.Length - 1;

            WriteArgument(builder, writeSeparator, argument, noQuotes);

            // An unquoted last argument gets no trailing S, so it runs straight into whatever
            // follows it in the field.
            if (joinArguments && !noQuotes)
            {
                builder.Write(YFP.O(-745843992));
            }
        }
    }

    internal static void ReplaceArgument(BUh field, hUc argument, string value, bool noQuotes)
    {
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(field.V3().o());

        // The range start is read before range.O() deletes the range; the new text takes the old
        // argument's place, so no separator is written.
        RUF range = GetArgumentRange(argument);
        builder.MoveTo(range.y().O());
        WriteArgument(builder, false, value, noQuotes);
        range.O();
    }

    internal static void DeleteArgument(hUc argument)
    {
        GetArgumentRange(argument).O();
    }

    internal static void AppendSeparator(BUh field)
    {
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(field.V3().o());
        MoveToFieldEnd(field, builder);
        builder.Write(YFP.O(-745843992));
    }

    private static RUF GetArgumentRange(hUc argument)
    {
        if (argument.T().I())
            return argument.M();
        else
            return argument.T();
    }

    private static void MoveToFieldEnd(BUh field, ZenbeMex.DocumentBuilder builder)
    {
        ZenbeMex.Node node = field.V3().t3();
        builder.MoveTo(node);
    }

    private static bool MoveAfterLastArgument(BUh field, ZenbeMex.DocumentBuilder builder)
    {
        // If field.C finds no last argument, the builder goes to the first switch and true is
        // returned, so each argument is followed by the separator.
        hUc lastArgument = field.C(field.Y3().Count - 1);

        if (lastArgument == null)
        {
            MoveToFirstSwitch(field, builder);
            return true;
        }

        UUW nextSwitch = null;
        bool found = false;

        // Walks field.T3() in order and takes the item directly after the last argument; the
        // builder then sits at the start of that item's b() range.
        foreach (object item in field.T3())
        {
            if (found)
            {
                nextSwitch = (UUW)item;
                break;
            }

            if (item == (object)lastArgument)
            {
                found = true;
            }
        }

        if (nextSwitch == null)
        {
            // The last argument is the final item, so InsertArguments falls back to the field end.
            return false;
        }

        ZenbeMex.Node node = nextSwitch.b().y().O();

        builder.MoveTo(node);
        return true;
    }

    private static void MoveToFirstSwitch(BUh field, ZenbeMex.DocumentBuilder builder)
    {
        ZenbeMex.Node node = field.W(0).b().y().O();
        builder.MoveTo(node);
    }

    private static void WriteArgument(ZenbeMex.DocumentBuilder builder, bool writeSeparator, string value, bool noQuotes)
    {
        if (writeSeparator)
            builder.Write(YFP.O(-745843992));

        // A null value writes the YFP.O(-745931499) text and never reaches Escape.
        builder.Write(value == null ? YFP.O(-745931499) : FieldCodeArguments.Escape(value, noQuotes, false));
    }
}
