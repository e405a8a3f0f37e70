internal sealed partial class NodeTranslator
{
    /// <summary>
    /// Resolver handed to every LoaderWrapper that Translate creates; it is not read anywhere else
    /// in this class.
    /// </summary>
    private StyleResolver styleResolver;
    /// <summary>
    /// One Regex shared by all instances. GetPattern builds it on first use, so the
    /// RegexOptions.Compiled cost is paid once rather than per node.
    /// </summary>
    private static System.Text.RegularExpressions.Regex pattern;
    /// <summary>
    /// Set only when Translate handles a two-character name whose second character is 'R'.
    /// WriteNestedTags reads it on later calls, so it keeps whatever that most recent node
    /// produced, and the order of Translate calls changes the output.
    /// </summary>
    private NodeTranslator.PresenceState rowState;
    /// <summary>
    /// Set from the current node just before WriteNestedTags runs. That method reads it to choose
    /// which pair of output keys receives the cell values.
    /// </summary>
    private NodeTranslator.PresenceState cellState;
    /// <summary>
    /// WriteRecordTags tests a value against this list with List.Contains, which is an exact,
    /// case-sensitive string comparison.
    /// </summary>
    private System.Collections.Generic.List<string> matchingValues;

    public NodeTranslator(StyleResolver resolver)
    {
        // Capacity 5 matches the five entries. Four of these entries are also the values that
        // WriteNestedTags recognises when it picks row and cell values. The entry not among those
        // four falls through to the defaults there.
        this.matchingValues = new System.Collections.Generic.List<string>(5)
        {
            StringTable.GetString(1522927336),
            StringTable.GetString(1522926715),
            StringTable.GetString(1522944101),
            StringTable.GetString(1522940241),
            StringTable.GetString(1522944110)
        };
        this.styleResolver = resolver;
    }

    private static System.Text.RegularExpressions.Regex GetPattern()
    {
        // Created lazily on the first call; later calls return the cached instance.
        if (pattern == null)
            pattern = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522944093), System.Text.RegularExpressions.RegexOptions.Compiled);
        return pattern;
    }

    /// <summary>
    /// Maps the null-ness of ajla and ajkz to a state. For example, ajla set and ajkz null gives
    /// FirstOnly, and both set gives Both. Each test calls the accessors again rather than caching
    /// their results.
    /// </summary>
    private static NodeTranslator.PresenceState GetPresenceState(IScopedConfig node)
    {
        if (node.ajla() != null && node.ajkz() == null)
            return NodeTranslator.PresenceState.FirstOnly;
        if (node.ajla() == null && node.ajkz() == null)
            return NodeTranslator.PresenceState.Neither;
        if (node.ajla() == null && node.ajkz() != null)
            return NodeTranslator.PresenceState.SecondOnly;
        return NodeTranslator.PresenceState.Both;
    }

    public LoaderWrapper Translate(IScopedConfig node)
    {
        // Each call starts a fresh LoaderWrapper, so nothing written for one node carries into the
        // next. Only rowState and cellState persist between calls.
        LoaderWrapper output = new LoaderWrapper(this.styleResolver);
        string name = node.GetName6();
        if (name != null)
        {
            // The length and one chosen character act as a cheap filter. A full string comparison
            // against one table entry then confirms the name before a writer is chosen.
            switch (name.Length)
            {
                case 1:
                    // One-character names are matched on the character alone, with no table
                    // comparison.
                    switch (name[0])
                    {
                        case 'A':
                            this.WriteHeadingTags(node, output);
                            return output;
                        case 'P':
                            this.WriteNameOnly(node, output);
                            return output;
                    }
                    break;
                case 3:
                    // Three-character names are keyed on their first character.
                    switch (name[0])
                    {
                        case 'D':
                            if (name == StringTable.GetString(1522944015))
                            {
                                this.WriteNameOnly(node, output);
                                return output;
                            }
                            break;
                        case 'I':
                            if (name == StringTable.GetString(1522949083))
                            {
                                this.WriteIdentifierTag(node, output);
                                return output;
                            }
                            break;
                    }
                    break;
                case 2:
                    // Two-character names are keyed on their second character. For example, a name
                    // ending in 'D' is compared only with the single entry under that case.
                    switch (name[1])
                    {
                        case '1':
                            if (name == StringTable.GetString(1522944222))
                            {
                                this.WriteNameOnly(node, output);
                                return output;
                            }
                            break;
                        case 'D':
                            if (name == StringTable.GetString(1522944229))
                            {
                                // cellState must be assigned before the call, because
                                // WriteNestedTags reads it to decide which keys to write.
                                this.cellState = GetPresenceState(node);
                                this.WriteNestedTags(node, output);
                                return output;
                            }
                            break;
                        case 'H':
                            if (name == StringTable.GetString(1522944236))
                            {
                                // The 'H' branch differs from the 'D' branch only in the name it
                                // accepts; it updates the same cellState.
                                this.cellState = GetPresenceState(node);
                                this.WriteNestedTags(node, output);
                                return output;
                            }
                            break;
                        case 'R':
                            if (name == StringTable.GetString(1522944215))
                            {
                                // WriteCapturedValue does not use rowState. Storing it here is
                                // what lets later WriteNestedTags calls on descendant nodes see
                                // this node's presence state.
                                this.rowState = GetPresenceState(node);
                                this.WriteCapturedValue(node, output);
                                return output;
                            }
                            break;
                    }
                    break;
                case 4:
                    // Length 4 and length 8 names both route to WriteBoundedTags.
                    if (name == StringTable.GetString(1522944021))
                    {
                        this.WriteBoundedTags(node, output);
                        return output;
                    }
                    break;
                case 5:
                    // This five-character name is the same entry that WriteNestedTags looks for
                    // among a node's ancestors.
                    if (name == StringTable.GetString(1522944241))
                    {
                        this.WriteRecordTags(node, output);
                        return output;
                    }
                    break;
                case 8:
                    if (name == StringTable.GetString(1522944030))
                    {
                        this.WriteBoundedTags(node, output);
                        return output;
                    }
                    break;
            }
        }
        // Reached for a null name, an unhandled length, or a name that passed the character filter
        // but failed the exact comparison.
        this.WriteFallback(node, output);
        return output;
    }

    /// <summary>
    /// Copies one input key to a different output key. A missing key or an empty value leaves the
    /// output untouched.
    /// </summary>
    internal void WriteFallback(IScopedConfig node, LoaderWrapper output)
    {
        if (!node.HasKey2(StringTable.GetString(1522946030)))
            return;
        string str = node.GetValue(StringTable.GetString(1522946030));
        if (string.IsNullOrEmpty(str))
            return;
        output.Replace(StringTable.GetString(1522936085), str, null);
    }

    internal void WriteHeadingTags(IScopedConfig node, LoaderWrapper output)
    {
        // Only the key's presence matters here; its value is never read, and two fixed key/value
        // pairs are written.
        if (!node.HasKey2(StringTable.GetString(1522944343)))
            return;
        output.Replace(StringTable.GetString(1522937477), StringTable.GetString(1522935683), null);
        output.Replace(StringTable.GetString(1522935284), StringTable.GetString(1522937894), null);
    }

    /// <summary>
    /// Three independent steps follow. Each is skipped when its key is missing or its value is
    /// empty, and a skip does not stop the later steps.
    /// </summary>
    internal void WriteBoundedTags(IScopedConfig node, LoaderWrapper output)
    {
        if (node.HasKey2(StringTable.GetString(1522937477)))
        {
            string input = node.GetValue(StringTable.GetString(1522937477));
            if (!string.IsNullOrEmpty(input))
            {
                // On a match, the value becomes a fixed prefix plus only the matched substring,
                // and any text outside the match is dropped. With no match, the raw input is
                // written unchanged.
                System.Text.RegularExpressions.Match match = GetPattern().Match(input);
                if (match.Success)
                    input = StringTable.GetString(1522945851) + match.Value;
                output.Replace(StringTable.GetString(1522937477), input, null);
            }
        }
        if (node.HasKey2(StringTable.GetString(1522936477)))
        {
            string str = node.GetValue(StringTable.GetString(1522936477));
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    FormulaCompiler compiler = new FormulaCompiler();
                    // The text is compiled as a formula, and GetFloat(1) of the result is
                    // truncated toward zero by the int cast. For example, 2.9 becomes 2.
                    TypedRecord record = (TypedRecord) compiler.CompileFormula(str);
                    // 45 and 43 are ASCII '-' and '+'. A signed value gets an offset of 3: a
                    // compiled value of 2 gives FormatLevel(5) when written "+2", but
                    // FormatLevel(2) when written "2".
                    str = (int) str[0] != 45 && (int) str[0] != 43 ? FormatLevel((int) record.GetFloat(1)) : FormatLevel(3 + (int) record.GetFloat(1));
                }
                catch (CodecException2)
                {
                }
                // If CodecException2 was thrown, str still holds the raw input, and that raw text
                // is what gets written.
                output.Replace(StringTable.GetString(1522938718), str, null);
            }
        }
        // This is the last step, so returning early skips nothing else.
        if (!node.HasKey2(StringTable.GetString(1522944193)))
            return;
        string str1 = node.GetValue(StringTable.GetString(1522944193));
        if (string.IsNullOrEmpty(str1))
            return;
        output.Replace(StringTable.GetString(1522936281), str1, null);
    }

    internal void WriteRecordTags(IScopedConfig node, LoaderWrapper output)
    {
        // Eight independent checks run in order. Input and output keys here share the same name,
        // so the value passes through unchanged.
        if (node.HasKey2(StringTable.GetString(1522934845)))
        {
            string str = node.GetValue(StringTable.GetString(1522934845));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522934845), str, null);
        }
        if (node.HasKey2(StringTable.GetString(1522936976)))
        {
            string s = node.GetValue(StringTable.GetString(1522936976));
            if (!string.IsNullOrEmpty(s))
            {
                int result;
                // Unparseable or overflowing text falls back to 1. For example, "abc" yields "1"
                // plus the suffix; int.TryParse does accept surrounding whitespace, so " 7 "
                // yields 7.
                if (!int.TryParse(s, out result))
                    result = 1;
                string str = result.ToString() + StringTable.GetString(1522925933);
                output.Replace(StringTable.GetString(1522937542), str, null);
                // The pattern step further down writes the same output key. When both apply, that
                // later Replace call comes second.
                output.Replace(StringTable.GetString(1522937669), StringTable.GetString(1522927548), null);
            }
        }
        if (node.HasKey2(StringTable.GetString(1522944202)))
        {
            string str = node.GetValue(StringTable.GetString(1522944202));
            // An empty value is rejected before the list lookup. The match against matchingValues
            // is exact and case-sensitive.
            if (!string.IsNullOrEmpty(str) && this.matchingValues.Contains(str))
                output.Replace(StringTable.GetString(1522936967), StringTable.GetString(1522927411), null);
        }
        if (node.HasKey2(StringTable.GetString(1522944190)))
        {
            string input = node.GetValue(StringTable.GetString(1522944190));
            if (!string.IsNullOrEmpty(input))
            {
                System.Text.RegularExpressions.Match match = GetPattern().Match(input);
                if (match.Success)
                    input = StringTable.GetString(1522945851) + match.Value;
                output.Replace(StringTable.GetString(1522937072), input, null);
            }
        }
        if (node.HasKey2(StringTable.GetString(1522944172)))
        {
            string input = node.GetValue(StringTable.GetString(1522944172));
            if (!string.IsNullOrEmpty(input))
            {
                System.Text.RegularExpressions.Match match = GetPattern().Match(input);
                if (match.Success)
                    input = StringTable.GetString(1522945851) + match.Value;
                output.Replace(StringTable.GetString(1522937725), input, null);
                output.Replace(StringTable.GetString(1522937669), StringTable.GetString(1522927511), null);
            }
        }
        if (node.HasKey2(StringTable.GetString(1522944158)))
        {
            string str = node.GetValue(StringTable.GetString(1522944158));
            if (!string.IsNullOrEmpty(str))
            {
                // ToLower uses the current culture, so mixed-case input still matches the
                // lowercase entry.
                string lower = str.ToLower();
                if (lower == StringTable.GetString(1522928372))
                    output.Replace(StringTable.GetString(1522936031), StringTable.GetString(1522944130), null);
            }
        }
        if (node.HasKey2(StringTable.GetString(1522944883)))
        {
            string str = node.GetValue(StringTable.GetString(1522944883));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522937710), str, null);
        }
        // The owner is looked at only when it is an Element. Its name must equal one of two
        // entries, which are the same ones Translate accepts for the three-character 'D' name and
        // the two-character 'D' name.
        if (node.GetOwner() != null && node.GetOwner().GetParent() == NodeKind2.Element)
        {
            IScopedConfig owner = (IScopedConfig) node.GetOwner();
            if ((owner.GetName6() == StringTable.GetString(1522944015) || owner.GetName6() == StringTable.GetString(1522944229)) && owner.HasKey2(StringTable.GetString(1522944158)))
            {
                string s = owner.GetValue(StringTable.GetString(1522944158));
                if (!string.IsNullOrEmpty(s) && StringTable.GetString(1522928372) == s.ToLower())
                {
                    // Both keys receive the same value.
                    output.Replace(StringTable.GetString(1522935962), StringTable.GetString(1522926965), null);
                    output.Replace(StringTable.GetString(1522935997), StringTable.GetString(1522926965), null);
                }
            }
        }
        if (!node.HasKey2(StringTable.GetString(1522946030)))
            return;
        string str1 = node.GetValue(StringTable.GetString(1522946030));
        // Unlike WriteFallback, which copies any non-empty value, this step copies only one of two
        // exact entries.
        if (string.IsNullOrEmpty(str1) || !(StringTable.GetString(1522925777) == str1 || StringTable.GetString(1522925807) == str1))
            return;
        output.Replace(StringTable.GetString(1522936085), str1, null);
    }

    internal void WriteNestedTags(IScopedConfig node, LoaderWrapper output)
    {
        // Searches at most three ancestor levels for a node carrying the name that WriteRecordTags
        // handles. Without one, every ancestor-derived step is skipped and only the node's own
        // keys are written.
        IScopedConfig table = FindAncestor(node, StringTable.GetString(1522944241), 3);
        if (table != null)
        {
            if (table.HasKey2(StringTable.GetString(1522936976)))
            {
                string s = table.GetValue(StringTable.GetString(1522936976));
                if (!string.IsNullOrEmpty(s))
                {
                    int result;
                    if (!int.TryParse(s, out result))
                        result = 1;
                    // Zero selects one pair of values. Any other number selects the other pair,
                    // including unparseable text, because TryParse failure sets the result to 1.
                    if (0 == result)
                    {
                        output.Replace(StringTable.GetString(1522937542), StringTable.GetString(1522932355), null);
                        output.Replace(StringTable.GetString(1522937669), StringTable.GetString(1522926715), null);
                    }
                    else
                    {
                        output.Replace(StringTable.GetString(1522937542), StringTable.GetString(1522944877), null);
                        output.Replace(StringTable.GetString(1522937669), StringTable.GetString(1522927560), null);
                    }
                }
            }
            if (table.HasKey2(StringTable.GetString(1522944202)))
            {
                // The value is compared as read, without lowercasing, so only exact matches hit
                // the four cases below.
                string lower = table.GetValue(StringTable.GetString(1522944202));
                // Row and cell values start from the same default pair. Each recognised value
                // overrides one side, both sides, or neither.
                string rowPrimary = StringTable.GetString(1522932355);
                string cellPrimary = rowPrimary;
                string rowSecondary = StringTable.GetString(1522926715);
                string cellSecondary = rowSecondary;
                // An empty value skips both switches, so none of the row or cell keys is written,
                // not even the defaults.
                if (!string.IsNullOrEmpty(lower))
                {
                    if (lower == StringTable.GetString(1522940241))
                    {
                        rowPrimary = StringTable.GetString(1522928618);
                        rowSecondary = StringTable.GetString(1522927560);
                        cellPrimary = StringTable.GetString(1522932355);
                        cellSecondary = StringTable.GetString(1522926715);
                    }
                    else if (lower == StringTable.GetString(1522944101))
                    {
                        cellPrimary = StringTable.GetString(1522928618);
                        cellSecondary = StringTable.GetString(1522927560);
                        rowPrimary = StringTable.GetString(1522932355);
                        rowSecondary = StringTable.GetString(1522926715);
                    }
                    else if (lower == StringTable.GetString(1522926715))
                    {
                        rowPrimary = cellPrimary = StringTable.GetString(1522932355);
                        rowSecondary = cellSecondary = StringTable.GetString(1522926715);
                    }
                    else if (lower == StringTable.GetString(1522927336))
                    {
                        rowPrimary = cellPrimary = StringTable.GetString(1522928618);
                        rowSecondary = cellSecondary = StringTable.GetString(1522927560);
                    }
                    // FirstOnly and SecondOnly each write their own key pair, and Both writes all
                    // four keys. Neither, and any state not listed, writes nothing.
                    switch (this.cellState)
                    {
                        case NodeTranslator.PresenceState.FirstOnly:
                            output.Replace(StringTable.GetString(1522937373), cellPrimary, null);
                            output.Replace(StringTable.GetString(1522937459), cellSecondary, null);
                            break;
                        case NodeTranslator.PresenceState.SecondOnly:
                            output.Replace(StringTable.GetString(1522937582), cellPrimary, null);
                            output.Replace(StringTable.GetString(1522937420), cellSecondary, null);
                            break;
                        case NodeTranslator.PresenceState.Both:
                            output.Replace(StringTable.GetString(1522937582), cellPrimary, null);
                            output.Replace(StringTable.GetString(1522937420), cellSecondary, null);
                            output.Replace(StringTable.GetString(1522937373), cellPrimary, null);
                            output.Replace(StringTable.GetString(1522937459), cellSecondary, null);
                            break;
                    }
                    // rowState comes from the latest row-kind node translated by this instance.
                    // That node is not necessarily an ancestor of the current one.
                    switch (this.rowState)
                    {
                        case NodeTranslator.PresenceState.FirstOnly:
                            output.Replace(StringTable.GetString(1522937588), rowPrimary, null);
                            output.Replace(StringTable.GetString(1522937450), rowSecondary, null);
                            break;
                        case NodeTranslator.PresenceState.SecondOnly:
                            output.Replace(StringTable.GetString(1522937380), rowPrimary, null);
                            output.Replace(StringTable.GetString(1522937754), rowSecondary, null);
                            break;
                        case NodeTranslator.PresenceState.Both:
                            output.Replace(StringTable.GetString(1522937588), rowPrimary, null);
                            output.Replace(StringTable.GetString(1522937450), rowSecondary, null);
                            output.Replace(StringTable.GetString(1522937380), rowPrimary, null);
                            output.Replace(StringTable.GetString(1522937754), rowSecondary, null);
                            break;
                    }
                }
            }
            // This repeats the pattern step from WriteRecordTags, so a nested node receives the
            // same derived values as its ancestor.
            if (table.HasKey2(StringTable.GetString(1522944172)))
            {
                string input = table.GetValue(StringTable.GetString(1522944172));
                if (!string.IsNullOrEmpty(input))
                {
                    System.Text.RegularExpressions.Match match = GetPattern().Match(input);
                    if (match.Success)
                        input = StringTable.GetString(1522945851) + match.Value;
                    output.Replace(StringTable.GetString(1522937725), input, null);
                    output.Replace(StringTable.GetString(1522937669), StringTable.GetString(1522927511), null);
                }
            }
            if (table.HasKey2(StringTable.GetString(1522944855)))
            {
                string str = table.GetValue(StringTable.GetString(1522944855));
                if (!string.IsNullOrEmpty(str))
                    output.Replace(StringTable.GetString(1522936780), str, null);
            }
        }
        // From here on, values come from the node itself rather than from the ancestor.
        if (node.HasKey2(StringTable.GetString(1522944158)))
        {
            string str = node.GetValue(StringTable.GetString(1522944158));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522935045), str, null);
        }
        if (node.HasKey2(StringTable.GetString(1522944833)))
        {
            string str = node.GetValue(StringTable.GetString(1522944833));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522935190), str, null);
        }
        if (node.HasKey2(StringTable.GetString(1522934845)))
        {
            string str = node.GetValue(StringTable.GetString(1522934845));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522934845), str, null);
        }
        if (node.HasKey2(StringTable.GetString(1522935915)))
        {
            string str = node.GetValue(StringTable.GetString(1522935915));
            if (!string.IsNullOrEmpty(str))
                output.Replace(StringTable.GetString(1522935915), str, null);
        }
        // This is the last step, so the early return skips nothing else.
        if (!node.HasKey2(StringTable.GetString(1522944190)))
            return;
        string input1 = node.GetValue(StringTable.GetString(1522944190));
        if (string.IsNullOrEmpty(input1))
            return;
        System.Text.RegularExpressions.Match match1 = GetPattern().Match(input1);
        if (match1.Success)
            input1 = StringTable.GetString(1522945851) + match1.Value;
        output.Replace(StringTable.GetString(1522937072), input1, null);
    }

    internal void WriteCapturedValue(IScopedConfig node, LoaderWrapper output)
    {
        // This is the same step used at the end of WriteNestedTags and in WriteRecordTags: prefix
        // plus match on success, raw value otherwise.
        if (!node.HasKey2(StringTable.GetString(1522944190)))
            return;
        string input = node.GetValue(StringTable.GetString(1522944190));
        if (string.IsNullOrEmpty(input))
            return;
        System.Text.RegularExpressions.Match match = GetPattern().Match(input);
        if (match.Success)
            input = StringTable.GetString(1522945851) + match.Value;
        output.Replace(StringTable.GetString(1522937072), input, null);
    }

    internal void WriteNameOnly(IScopedConfig node, LoaderWrapper output)
    {
        // WriteNameOnly and WriteIdentifierTag read the same key and differ only in the output key
        // they write.
        if (!node.HasKey2(StringTable.GetString(1522944158)))
            return;
        string str = node.GetValue(StringTable.GetString(1522944158));
        if (string.IsNullOrEmpty(str))
            return;
        output.Replace(StringTable.GetString(1522935045), str, null);
    }

    internal void WriteIdentifierTag(IScopedConfig node, LoaderWrapper output)
    {
        if (!node.HasKey2(StringTable.GetString(1522944158)))
            return;
        string str = node.GetValue(StringTable.GetString(1522944158));
        if (string.IsNullOrEmpty(str))
            return;
        output.Replace(StringTable.GetString(1522936277), str, null);
    }

    /// <summary>
    /// The node itself is never checked; the walk starts at its owner. It stops at the first owner
    /// that is null or not an Element, and checks at most depth ancestors. A depth of zero or less
    /// returns null at once.
    /// </summary>
    internal static IScopedConfig FindAncestor(IScopedConfig node, string name, int depth)
    {
        IScopedConfig current = node;
        while (depth > 0)
        {
            if (current.GetOwner() != null && current.GetOwner().GetParent() == NodeKind2.Element)
            {
                current = (IScopedConfig) current.GetOwner();
                // string.Equals is ordinal and case-sensitive.
                if (string.Equals(current.GetName6(), name))
                    return current;
                // Depth drops only after a non-matching ancestor. With depth 3, a match at the
                // grandparent returns after two steps.
                --depth;
            }
            else
                break;
        }
        return null;
    }

    internal static string FormatLevel(int level)
    {
        // Levels 1 to 7 each map to their own entry.
        switch (level)
        {
            case 1:
                return StringTable.GetString(1522928531);
            case 2:
                return StringTable.GetString(1522928246);
            case 3:
                return StringTable.GetString(1522928250);
            case 4:
                return StringTable.GetString(1522928233);
            case 5:
                return StringTable.GetString(1522928221);
            case 6:
                return StringTable.GetString(1522928195);
            case 7:
                return StringTable.GetString(1522928176);
            default:
                // Values above 7 reuse the entry for 7, and values below 1 reuse the entry for 2.
                // For example, FormatLevel(9) equals FormatLevel(7), and FormatLevel(0) equals
                // FormatLevel(2).
                return level >= 1 ? StringTable.GetString(1522928176) : StringTable.GetString(1522928246);
        }
    }
}
