/*
 * Parses a field option's arguments into a list of field instructions. The arguments are cut into
 * groups at separator values, and each group is read either as one function call whose arguments
 * spell the text, or as a quoted string, optionally followed by a second function naming a field
 * kind. Groups that fail to parse are dropped; if none succeed, no chunk is built.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldChunkSplitter : OperandParser
{
    internal FieldChunkSplitter() : base(StringTable2.Lookup(-2076939928), false, null)
    {
    }

    /// <summary>
    /// Only matches at argument index 0, and then consumes every argument; in any other case it
    /// reports zero consumed and returns null.
    /// </summary>
    internal override PropertyItem2 BuildChunk(ArgumentList3 args, int index, bool option, bool strict, out int consumed)
    {
        if (index == 0)
        {
            EvalResult result = SplitIntoRuns(args, strict);
            if (result != null)
            {
                consumed = args.Count();
                return new NamedAttribute(GetName(), result, option);
            }
        }

        consumed = 0;
        return null;
    }

    protected override EvalResult SplitIntoRuns(ArgumentList3 args, bool strict)
    {
        List<FieldInstruction> instructions = new List<FieldInstruction>();
        int start = 0;
        // The loop runs one step past the last argument so that the final group is flushed without
        // a trailing separator. For example, [A, separator, separator, B] gives the groups [A], an
        // empty group that is skipped, and [B].
        for (int i = 0; i < args.Count() + 1; i++)
        {
            if (i >= args.Count() || args[i].Matches(ValueKind3.Separator))
            {
                int length = i - start;
                if (length > 0)
                {
                    FieldInstruction instruction = ParseInstruction(args.GetRange(start, length));
                    if (instruction != null)
                        instructions.Add(instruction);
                }
                start = i + 1;
            }
        }

        // Null when no group parsed, which makes BuildChunk return null as well.
        if (instructions.Count <= 0)
            return null;
        return new FilterCriteria2(instructions);
    }

    private static FieldInstruction ParseInstruction(ArgumentList3 args)
    {
        if (args.Count() == 0)
            return null;

        ValueKind3 first = args[0];
        FieldContext2 context;
        // Function form: the group must be this single call, with the expected name and at least
        // one argument, which JoinWords turns into the text.
        if (first.GetKind() == ElementKind.Function)
        {
            if (args.Count() > 1)
                return null;

            FieldContext2 function = (FieldContext2)first;
            if (function.GetName() != StringTable2.Lookup(-2076320099) || function.GetArguments().Count() < 1)
                return null;

            string text = JoinWords(function.GetArguments());
            if (!StringHelper.IsValid(text))
                return null;
            return FieldInstruction.Create(text);
        }

        // Quoted form: the quoted text is required; only a group of exactly two elements reads a
        // kind from the second one, and any other count keeps FieldKind.None.
        if (first.GetKind() == ElementKind.Quoted)
        {
            FieldKind kind = FieldKind.None;
            string text = ((QuotedText)first).GetText();
            if (!StringHelper.IsValid(text))
                return null;

            if (args.Count() == 2)
            {
                context = args[1] as FieldContext2;
                // The second element must be a function with the expected name and exactly one
                // argument, whose string value names the kind.
                if (context == null || context.GetName() != StringTable2.Lookup(-2076404436) || context.GetArguments().Count() != 1)
                    return null;

                string kindText = context.GetArguments()[0].GetValue() as string;
                if (!StringHelper.IsValid(kindText))
                    return null;
                kind = ParseFieldKind(kindText);
            }

            return FieldInstruction.Create(text, kind);
        }

        return null;
    }

    /// <summary>
    /// Called only with at least one argument. A single String or Word returns its value as is;
    /// several Words are joined with single spaces (Word "a", Word "b" gives "a b"); any other mix
    /// returns null.
    /// </summary>
    private static string JoinWords(ArgumentList3 args)
    {
        ElementKind kind = args[0].GetKind();
        if (args.Count() == 1)
        {
            if (kind == ElementKind.String || kind == ElementKind.Word)
                return (string)args[0].GetValue();
        }

        if (kind == ElementKind.Word)
        {
            StringBuilder builder = new StringBuilder();
            foreach (ValueKind3 arg in args)
            {
                if (arg.GetKind() != ElementKind.Word)
                    return null;
                if (builder.Length > 0)
                    builder.Append(' ');
                builder.Append((string)arg.GetValue());
            }
            return builder.ToString();
        }

        return null;
    }

    /// <summary>
    /// The text is trimmed and lowercased before matching, so spacing and case around the kind name
    /// don't matter; an unmatched name gives FieldKind.None.
    /// </summary>
    private static FieldKind ParseFieldKind(string text)
    {
        string value = text.Trim().ToLowerInvariant();
        if (value == StringTable2.Lookup(-2076939272))
            return FieldKind.Kind5;
        if (value == StringTable2.Lookup(-2076430987))
            return FieldKind.Kind3;
        if (value == StringTable2.Lookup(-2076939745))
            return FieldKind.Kind6;
        if (value == StringTable2.Lookup(-2076431002))
            return FieldKind.Kind2;
        if (value == StringTable2.Lookup(-2076430962))
            return FieldKind.Kind7;
        if (value == StringTable2.Lookup(-2076430918))
            return FieldKind.Kind1;
        if (value == StringTable2.Lookup(-2076875196))
            return FieldKind.Kind4;
        return FieldKind.None;
    }
}
