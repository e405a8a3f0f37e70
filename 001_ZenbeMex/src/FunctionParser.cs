/*
 * Parses the argument list of a six-parameter function into named entries. ParseArguments finds
 * the required argument by scanning backwards, then an optional argument introduced by a
 * separator, then the required last argument. Finally, three leading matchers claim the front of
 * the list in any order. GetParameterSpecs declares the same six names, and CreateNamedResult
 * turns a parsed set into a FunctionResult.
 */
using System.Collections.Generic;

internal sealed class FunctionParser : FunctionBase
{
    /// <summary>
    /// Built once on first request and reused afterwards.
    /// </summary>
    private ArgumentSpec[] mParameterSpecs;

    internal FunctionParser() : base(StringTable.GetString(1247037734), true)
    { }

    protected override AttributeValue2 CreateNamedResult(ArgumentSet parsedArgs)
    {
        PropertyEntry firstArg = parsedArgs[StringTable.GetString(1247207573)];
        PropertyEntry requiredArg = parsedArgs[StringTable.GetString(1247103544)];
        PropertyEntry lastArg = parsedArgs[StringTable.GetString(1247103138)];
        PropertyEntry secondArg = parsedArgs[StringTable.GetString(1247613012)];
        PropertyEntry thirdArg = parsedArgs[StringTable.GetString(1247207591)];
        PropertyEntry optionalArg = parsedArgs[StringTable.GetString(1247103116)];

        // The required and last entries are read without null checks, while the other four become
        // null when absent.
        return new FunctionResult(firstArg == null ? null : firstArg.GetValue().GetContent(),
            secondArg == null ? null : secondArg.GetValue().GetContent(),
            thirdArg == null ? null : thirdArg.GetValue().GetContent(),
            requiredArg.GetValue().GetContent(),
            optionalArg == null ? null : optionalArg.GetValue().GetContent(),
            lastArg.GetValue().GetContent());
    }

    protected override ArgumentSpec[] GetParameterSpecs()
    {
        if (mParameterSpecs != null)
            return mParameterSpecs;

        // Only the fourth and sixth specs are flagged true; these are the same two entries that
        // CreateNamedResult reads without null checks.
        mParameterSpecs = new[]
        {
            new ArgumentSpec(StringTable.GetString(1247207573), false), new ArgumentSpec(StringTable.GetString(1247613012), false),
            new ArgumentSpec(StringTable.GetString(1247207591), false), new ArgumentSpec(StringTable.GetString(1247103544), true),
            new ArgumentSpec(StringTable.GetString(1247103116), false), new ArgumentSpec(StringTable.GetString(1247103138), true)
        };
        return mParameterSpecs;
    }

    protected override ArgumentSet ParseArguments(ArgumentList arguments, bool isStrict, bool isNested)
    {
        if (arguments.GetCount() == 0)
            return null;

        if (arguments.GetCount() == 1)
        {
            // A lone empty-like argument yields the shared empty set instead of a parse.
            ArgumentSet emptyResult = GetEmptyResult(arguments[0]);
            if (emptyResult != null)
                return emptyResult;
        }

        ArgumentList remaining = new ArgumentList(arguments);
        FieldCollection fields = new FieldCollection();
        PropertyEntry required = null;
        int position = -1;
        int consumed;

        // Search for the required argument from the end of the list.
        for (int index = remaining.GetCount() - 1; index >= 0; index--)
        {
            // A slot right after a separator is skipped because it belongs to the optional
            // argument, and text conditions are never taken as the required one. Example: in [A,
            // R, sep, O, L], index 3 is skipped; if the matcher rejects L and sep but accepts R at
            // index 1, the list becomes [A, sep, O, L] with position 1.
            if (index > 0 && remaining[index - 1].Is(ColorKind2.Separator))
                continue;

            if (remaining[index].GetConditionKind() == ConditionKind.Text)
                continue;

            required = MatcherFactory.Get(StringTable.GetString(1247103544)).Match(remaining, index, isStrict, isNested, out consumed);
            if (required != null)
            {
                fields.Add(required);
                position = index;
                for (int i = 0; i < consumed; i++)
                    remaining.RemoveAt(position);
                // The scan stops at the first match from the end; no earlier index is tried even
                // if the later steps fail.
                break;
            }
        }

        if (required == null)
            return null;

        // Something must follow the required argument, because the last argument is still needed.
        if (position > remaining.GetCount() - 1)
            return null;

        ColumnMatcher optionalMatcher = MatcherFactory.Get(StringTable.GetString(1247103116));
        // Continuing the example, the separator is removed and O is matched at position 1, leaving
        // [A, L]; without a separator the optional entry gets its default.
        if (remaining[position].Is(ColorKind2.Separator))
        {
            remaining.RemoveAt(position);
            if (position > remaining.GetCount() - 1)
                return null;

            PropertyEntry optional = optionalMatcher.Match(remaining, position, isStrict, isNested, out consumed);
            if (optional == null)
                return null;

            fields.Add(optional);
            for (int i = 0; i < consumed; i++)
                remaining.RemoveAt(position);
        }
        else
        {
            fields.Set(optionalMatcher.CreateDefault(isStrict));
        }

        if (position > remaining.GetCount() - 1)
            return null;

        // The last argument is matched at the same position, so in the example L is consumed and
        // [A] remains.
        PropertyEntry last = MatcherFactory.Get(StringTable.GetString(1247103138)).Match(remaining, position, isStrict, isNested, out consumed);
        if (last == null)
            return null;

        fields.Add(last);
        for (int i = 0; i < consumed; i++)
            remaining.RemoveAt(position);

        // The leading arguments may come in any order.
        List<ColumnMatcher> leadingMatchers = new List<ColumnMatcher>();
        leadingMatchers.Add(MatcherFactory.Get(StringTable.GetString(1247207573)));
        leadingMatchers.Add(MatcherFactory.Get(StringTable.GetString(1247613012)));
        leadingMatchers.Add(MatcherFactory.Get(StringTable.GetString(1247207591)));

        int matcherIndex = 0;
        // After each match the front elements are removed and the scan restarts from the first
        // unused matcher, so the leading arguments may appear in any order. The loop ends when the
        // list empties or no matcher accepts the front.
        while (matcherIndex < leadingMatchers.Count && remaining.GetCount() != 0)
        {
            PropertyEntry leading = leadingMatchers[matcherIndex].Match(remaining, 0, isStrict, isNested, out consumed);
            if (leading != null)
            {
                fields.Set(leading);
                leadingMatchers.RemoveAt(matcherIndex);
                for (int i = 0; i < consumed; i++)
                    remaining.RemoveAt(0);
                matcherIndex = 0;
            }
            else
            {
                matcherIndex++;
            }
        }

        // Leftover elements that no matcher claimed make the whole parse fail.
        if (remaining.GetCount() != 0)
            return null;

        foreach (ColumnMatcher matcher in leadingMatchers)
            fields.Set(matcher.CreateDefault(isStrict));

        return fields.ToSnapshot();
    }

    private static ArgumentSet GetEmptyResult(ColorKind2 argument)
    {
        if (argument.Is(ColorKind2.EmptyString) || argument.Is(ColorKind2.Missing) || argument.Is(ColorKind2.Omitted)
            || argument.Is(ColorKind2.Blank) || argument.Is(ColorKind2.Null) || argument.Is(ColorKind2.Nothing))
            return ArgumentSet.Empty;

        return null;
    }
}
