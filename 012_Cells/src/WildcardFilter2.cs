/*
 * Filters values by text against a pattern: construction turns the pattern into an INamedReference
 * matcher once, and later tests delegate to it. CreateMatcher picks an empty, literal or escaped
 * matcher, and only for op 11 or 14 with escape bits set runs CompilePattern, which rewrites ~
 * escapes, collapses runs of *, and chooses a match-all, contains, suffix, prefix or general
 * wildcard matcher. Results combine the matcher's answer with the inherited abmq() and abmr()
 * checks, and values that are not text never reach the matcher.
 */
using System;

internal class WildcardFilter2 : ValueMatcher
{
    /// <summary>
    /// Pattern text as supplied, or read from the SortKey; ToTextValue rebuilds a SortKey from it,
    /// and clones share the same string.
    /// </summary>
    protected readonly string pattern;

    /// <summary>
    /// Every test that reaches a matcher uses this one instance, and CloneWithFlags shares it
    /// rather than rebuilding it.
    /// </summary>
    protected readonly INamedReference matcher;

    /// <summary>
    /// Bit value 8 is passed to the base only when settings is non-null; HasOptions reads it back
    /// later.
    /// </summary>
    internal WildcardFilter2(byte op, string text, int escapeMode, AnnotationSettings settings)
        : base(op, (settings != null) ? 8 : 0)
    {
        pattern = text;
        matcher = CreateMatcher(op, text, escapeMode, settings);
    }

    internal WildcardFilter2(byte op, SortKey key, int escapeMode, AnnotationSettings settings)
        : base(op, (settings != null) ? 8 : 0)
    {
        pattern = key.Text();
        matcher = CreateMatcher(op, key, escapeMode, settings);
    }

    /// <summary>
    /// Caller flags are kept and 8 is OR-ed in when settings exists; for example flags 2 with
    /// settings gives 10, and without settings stays 2.
    /// </summary>
    protected WildcardFilter2(byte op, string text, int escapeMode, AnnotationSettings settings, int flags)
        : base(op, (settings != null) ? (flags | 8) : flags)
    {
        pattern = text;
        matcher = CreateMatcher(op, text, escapeMode, settings);
    }

    protected WildcardFilter2(byte op, SortKey key, int escapeMode, AnnotationSettings settings, int flags)
        : base(op, (settings != null) ? (flags | 8) : flags)
    {
        pattern = key.Text();
        matcher = CreateMatcher(op, key, escapeMode, settings);
    }

    /// <summary>
    /// Uses the given matcher as is, skipping CreateMatcher, and passes flags 0 to the base.
    /// </summary>
    protected WildcardFilter2(byte op, string text, INamedReference reference)
        : base(op, 0)
    {
        pattern = text;
        matcher = reference;
    }

    /// <summary>
    /// Shares other's pattern and matcher instance; the base receives other for its own state along
    /// with the new op.
    /// </summary>
    protected WildcardFilter2(byte op, WildcardFilter2 other)
        : base(op, other)
    {
        pattern = other.pattern;
        matcher = other.matcher;
    }

    /// <summary>
    /// No pattern is recompiled, since the new filter shares this matcher.
    /// </summary>
    internal override ValueMatcher CloneWithFlags(byte op)
    {
        return new WildcardFilter2(op, this);
    }

    public string GetPattern()
    {
        return pattern;
    }

    internal INamedReference GetMatcher()
    {
        return matcher;
    }

    /// <summary>
    /// Tests bit 8 of the inherited abmf, the bit the settings-taking constructors pass to the base
    /// when settings is non-null.
    /// </summary>
    internal bool HasOptions()
    {
        return (abmf & 8) != 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind4 GetValueKind()
    {
        return ValueKind4.String;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Cell2 ToTextValue()
    {
        return new SortKey(pattern);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsExactLiteralCase()
    {
        // True only when abmr() holds and the matcher is resolved with a name equal to one pooled
        // constant; IsExactLiteral below is the same test under abmq().
        if (abmr() && matcher.IsResolved() && StringPool.Lookup(-187752008).Equals(matcher.GetName()))
        {
            return true;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsExactLiteral()
    {
        if (abmq() && matcher.IsResolved() && StringPool.Lookup(-187752008).Equals(matcher.GetName()))
        {
            return true;
        }
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string[] GetNegatedValues()
    {
        // Returns the matcher's name as the only value while the matcher is unresolved and abmq()
        // holds, else null; GetValues is the same under abmr().
        if (abmq() && !matcher.IsResolved())
        {
            return new string[1] { matcher.GetName() };
        }
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string[] GetValues()
    {
        if (abmr() && !matcher.IsResolved())
        {
            return new string[1] { matcher.GetName() };
        }
        return null;
    }

    public override bool Matches(ValueKind11 kind, object value)
    {
        // Only string values go to the matcher; any other kind returns abmr() directly.
        if (kind == ValueKind11.String)
        {
            return MatchesText((string)value);
        }
        return abmr();
    }

    public override bool MatchesValue(Cell2 value)
    {
        // MatchesOperand casts to SortKey without a check, so a non-SortKey value would throw
        // InvalidCastException; this method filters out non-text cells first and answers abmr()
        // for them.
        if (value.IsText())
        {
            return MatchesOperand(value);
        }
        return abmr();
    }

    public override bool MatchesOperand(Cell2 value)
    {
        if (abmq())
        {
            return matcher.HasKey((SortKey)value);
        }
        if (abmr())
        {
            return !matcher.HasKey((SortKey)value);
        }
        // With neither abmq() nor abmr() holding, the negated key index goes to abmq(int), the
        // same value ComputeRank returns.
        return abmq(-matcher.GetKeyIndex((SortKey)value));
    }

    public bool MatchesText(string text)
    {
        if (abmq())
        {
            return matcher.Exists(text);
        }
        if (abmr())
        {
            return !matcher.Exists(text);
        }
        // Text counterpart of MatchesOperand: Exists takes the place of HasKey, and the negated
        // CompareName result goes to abmq(int).
        return abmq(-matcher.CompareName(text));
    }

    public override int ComputeRank(Cell2 value)
    {
        return -matcher.GetKeyIndex((SortKey)value);
    }

    public override int CompareValues(Cell2 first, Cell2 second)
    {
        return first.CompareTo(second);
    }

    private static INamedReference CreateMatcher(byte op, string text, int escapeMode, AnnotationSettings settings)
    {
        // Empty input never reaches CompilePattern: it becomes an empty-key matcher, escaped when
        // settings exist.
        if (text.Length < 1)
        {
            if (settings != null)
            {
                return new EscapedMatcher(SortKey.Empty, settings);
            }
            return new LiteralMatcher(SortKey.Empty);
        }
        // Pattern compilation happens only for op 11 or 14 with bit 1 or 2 of escapeMode set; the
        // masked value 1, 2 or 3 becomes the escape mode, and matching there is always
        // case-insensitive.
        if ((escapeMode & 3) != 0 && (op == 11 || op == 14))
        {
            return CompilePattern(text, false, escapeMode & 3, settings);
        }
        // For other ops or escape bits the text is passed unchanged to a literal matcher, escaped
        // when settings exist.
        if (settings == null)
        {
            return new LiteralMatcher(text);
        }
        return new EscapedMatcher(text, settings);
    }

    private static INamedReference CreateMatcher(byte op, SortKey key, int escapeMode, AnnotationSettings settings)
    {
        // Same decision order as the string overload, but the literal paths keep the SortKey
        // itself instead of its text.
        if (key.IsEmpty())
        {
            if (settings != null)
            {
                return new EscapedMatcher(SortKey.Empty, settings);
            }
            return new LiteralMatcher(SortKey.Empty);
        }
        if ((escapeMode & 3) != 0 && (op == 11 || op == 14))
        {
            return CompilePattern(key.Text(), false, escapeMode & 3, settings);
        }
        if (settings == null)
        {
            return new LiteralMatcher(key);
        }
        return new EscapedMatcher(key, settings);
    }

    /// <summary>
    /// settings decides between plain and escaped literal matcher; caseSensitive is forwarded to
    /// either.
    /// </summary>
    private static INamedReference CreateLiteral(string text, bool caseSensitive, AnnotationSettings settings)
    {
        if (settings == null)
        {
            return new LiteralMatcher(text, caseSensitive);
        }
        return new EscapedMatcher(text, caseSensitive, settings);
    }

    /// <summary>
    /// Reduces a pattern to the simplest matcher that fits. Text with ~ goes through escape
    /// handling; text without ~ only has runs of * collapsed and is then classified by star
    /// placement. For literal results: in mode 2 a lone ~ before an ordinary character or at the
    /// end is dropped, other modes keep it; ~~ becomes one ~ except in mode 1, where both stay; ~
    /// before * or ? makes that character literal. Unless caseSensitive, rewritten text is
    /// uppercased, while paths returning text unchanged pass the original.
    /// </summary>
    internal static INamedReference CompilePattern(string text, bool caseSensitive, int escapeMode, AnnotationSettings settings)
    {
        int index = text.IndexOf('~');
        if (index > -1)
        {
            // No * or ?: the result is always a literal, so only tilde sequences need rewriting.
            if (text.IndexOf('*') < 0 && text.IndexOf('?') < 0)
            {
                // Mode 1 returns the text untouched, tildes included.
                if (escapeMode == 1)
                {
                    return CreateLiteral(text, caseSensitive, settings);
                }
                // index now points past the first tilde; if that tilde ends the text, mode 2 drops
                // it and other modes keep it.
                index++;
                if (index == text.Length)
                {
                    if (escapeMode == 2)
                    {
                        return CreateLiteral(text.Substring(0, text.Length - 1), caseSensitive, settings);
                    }
                    return CreateLiteral(text, caseSensitive, settings);
                }
                // pairOpen true means the previous character was an unpaired ~, which holds at the
                // start because the scan begins right after the first tilde. unescaped stays null
                // until a character must change, so unchanged input is returned as the original
                // text.
                char[] literal = (caseSensitive ? text : text.ToUpper()).ToCharArray();
                char[] unescaped = null;
                int unescapedLength = 0;
                bool pairOpen = true;
                // Example, mode 2, A~B~~C: at B the buffer starts as A and takes B, the next ~
                // waits, its partner appends one ~, then C follows, giving AB~C; mode 3 keeps the
                // lone ~ and yields A~B~C.
                for (; index < literal.Length; index++)
                {
                    // ~~ becomes one ~: on first use the copied prefix already ends with the
                    // waiting tilde, so nothing more is written; later the tilde is appended
                    // explicitly.
                    if (literal[index] == '~')
                    {
                        if (pairOpen)
                        {
                            if (unescapedLength < 1)
                            {
                                unescaped = new char[literal.Length - 1];
                                unescapedLength = index;
                                Array.Copy(literal, 0, unescaped, 0, unescapedLength);
                            }
                            else
                            {
                                unescaped[unescapedLength++] = '~';
                            }
                            pairOpen = false;
                        }
                        else
                        {
                            pairOpen = true;
                        }
                        continue;
                    }
                    // Lone ~ before an ordinary character: mode 2 copies the prefix only up to
                    // index-1, dropping the tilde; other modes keep both characters but write them
                    // only once a buffer exists.
                    if (pairOpen)
                    {
                        if (escapeMode == 2)
                        {
                            if (unescapedLength < 1)
                            {
                                unescaped = new char[literal.Length - 1];
                                unescapedLength = index - 1;
                                Array.Copy(literal, 0, unescaped, 0, unescapedLength);
                            }
                            unescaped[unescapedLength++] = literal[index];
                        }
                        else if (unescapedLength > 0)
                        {
                            unescaped[unescapedLength++] = '~';
                            unescaped[unescapedLength++] = literal[index];
                        }
                        pairOpen = false;
                    }
                    else if (unescapedLength > 0)
                    {
                        unescaped[unescapedLength++] = literal[index];
                    }
                }
                // The text ends with an unpaired ~: mode 2 drops it, other modes keep it.
                if (pairOpen)
                {
                    if (escapeMode == 2)
                    {
                        if (unescapedLength < 1)
                        {
                            return CreateLiteral(text.Substring(0, text.Length - 1), caseSensitive, settings);
                        }
                        return CreateLiteral(new string(unescaped, 0, unescapedLength), caseSensitive, settings);
                    }
                    if (unescapedLength < 1)
                    {
                        return CreateLiteral(text, caseSensitive, settings);
                    }
                    unescaped[unescapedLength++] = '~';
                    return CreateLiteral(new string(unescaped, 0, unescapedLength), caseSensitive, settings);
                }
                if (unescapedLength > 0)
                {
                    return CreateLiteral(new string(unescaped, 0, unescapedLength), caseSensitive, settings);
                }
                return CreateLiteral(text, caseSensitive, settings);
            }
            // Tildes plus * or ?: one pass copies chars into buffer only once something must
            // change. copyStart, starting at 0 before any buffer exists, marks where the next
            // uncopied run begins and is -1 while extra stars are being skipped; afterStar means
            // the previous character was an unescaped *, and tildePending that it was an unpaired
            // ~.
            char[] chars = (caseSensitive ? text : text.ToUpper()).ToCharArray();
            char[] buffer = null;
            int length = 0;
            int copyStart = 0;
            bool afterStar = false;
            bool hasWildcard = false;
            bool hasEscape = false;
            bool tildePending = false;
            for (index = 0; index < chars.Length; index++)
            {
                switch (chars[index])
                {
                    case '*':
                    case '?':
                        // ~ before * or ? escapes it: both characters stay in place, hasEscape is
                        // set, and the character does not count as a wildcard.
                        if (tildePending)
                        {
                            hasEscape = true;
                            tildePending = false;
                        }
                        else
                        {
                            hasWildcard = true;
                            // A second * in a row: copy the run up to this star, allocating on
                            // first use, and set copyStart to -1 so this and any further stars are
                            // skipped, turning ** into *.
                            if (chars[index] == '*')
                            {
                                if (afterStar)
                                {
                                    if (copyStart > 0)
                                    {
                                        Array.Copy(chars, copyStart, buffer, length, index - copyStart);
                                        length += index - copyStart;
                                    }
                                    else if (copyStart > -1)
                                    {
                                        // Sized beyond the remaining characters because tilde
                                        // handling later in the scan may append extra characters.
                                        buffer = new char[(chars.Length << 1) - index];
                                        length = index;
                                        Array.Copy(chars, 0, buffer, 0, length);
                                    }
                                    copyStart = -1;
                                }
                                else
                                {
                                    afterStar = true;
                                }
                            }
                            else if (afterStar)
                            {
                                // A ? ends a star run; copying resumes here so the ? itself is
                                // kept.
                                afterStar = false;
                                if (copyStart < 0)
                                {
                                    copyStart = index;
                                }
                            }
                        }
                        break;
                    case '~':
                        // ~~ pair: mode 1 copies through both tildes and appends two more, making
                        // ~~~~, which the unescape loops below reduce back to ~~; other modes
                        // leave the pair, which unescaping reduces to one ~.
                        if (tildePending)
                        {
                            hasEscape = true;
                            tildePending = false;
                            if (escapeMode == 1)
                            {
                                if (length < 1)
                                {
                                    buffer = new char[(chars.Length << 1) - index + 1];
                                    length = index + 1;
                                    Array.Copy(chars, 0, buffer, 0, length);
                                }
                                else
                                {
                                    Array.Copy(chars, copyStart, buffer, length, index + 1 - copyStart);
                                    length += index + 1 - copyStart;
                                }
                                buffer[length++] = '~';
                                buffer[length++] = '~';
                                copyStart = index + 1;
                            }
                        }
                        else
                        {
                            // A first ~ ends any star run; its meaning is settled by the next
                            // character.
                            if (afterStar)
                            {
                                afterStar = false;
                                if (copyStart < 0)
                                {
                                    copyStart = index;
                                }
                            }
                            tildePending = true;
                        }
                        break;
                    default:
                        // Lone ~ before an ordinary character: mode 2 drops it by copying only up
                        // to index-1 and resuming at index; other modes write an extra ~ after it,
                        // so unescaping later leaves a single literal ~.
                        if (tildePending)
                        {
                            if (escapeMode == 2)
                            {
                                if (length < 1)
                                {
                                    buffer = new char[chars.Length - 1];
                                    length = index - 1;
                                    Array.Copy(chars, 0, buffer, 0, length);
                                }
                                else if (index - 1 > copyStart)
                                {
                                    Array.Copy(chars, copyStart, buffer, length, index - 1 - copyStart);
                                    length += index - 1 - copyStart;
                                }
                                copyStart = index;
                            }
                            else
                            {
                                hasEscape = true;
                                if (length < 1)
                                {
                                    // Extra room grows with the rest of the text: (n-index)/2+1 in
                                    // most modes, n-index in mode 1, where a later ~~ pair grows
                                    // by two characters. Example: n=10, index=4 gives 14 slots, or
                                    // 16 in mode 1.
                                    buffer = new char[chars.Length + ((escapeMode != 1) ? ((chars.Length - index >> 1) + 1) : (chars.Length - index))];
                                    length = index;
                                    Array.Copy(chars, 0, buffer, 0, length);
                                }
                                else
                                {
                                    Array.Copy(chars, copyStart, buffer, length, index - copyStart);
                                    length += index - copyStart;
                                }
                                buffer[length++] = '~';
                                copyStart = index;
                            }
                            tildePending = false;
                        }
                        else if (afterStar)
                        {
                            afterStar = false;
                            if (copyStart < 0)
                            {
                                copyStart = index;
                            }
                        }
                        break;
                }
            }
            // The text ends with an unpaired ~: mode 2 drops it, other modes keep it as a literal,
            // written ~~ for a wildcard matcher or left as one ~ after unescaping.
            if (tildePending)
            {
                if (escapeMode == 2)
                {
                    if (length < 1)
                    {
                        if (hasWildcard)
                        {
                            // Nothing was buffered, so the whole text minus its final tilde is the
                            // wildcard pattern.
                            buffer = new char[chars.Length - 1];
                            Array.Copy(chars, 0, buffer, 0, buffer.Length);
                            return new WildcardMatcher(buffer, caseSensitive, false);
                        }
                        if (hasEscape)
                        {
                            // In-place unescape over all but the final tilde: each ~ is replaced
                            // by the next character and length counts removed tildes, shifting
                            // later characters left. Example: A~*B~ becomes the literal A*B.
                            index = 0;
                            while (index < chars.Length - 1)
                            {
                                if (chars[index] == '~')
                                {
                                    chars[index - length] = chars[index + 1];
                                    length++;
                                    index++;
                                }
                                else if (length > 0)
                                {
                                    chars[index - length] = chars[index];
                                }
                                index++;
                            }
                            return CreateLiteral(new string(chars, 0, chars.Length - 1 - length), caseSensitive, settings);
                        }
                        return CreateLiteral(text.Substring(0, text.Length - 1), caseSensitive, settings);
                    }
                    // Flush the last run from copyStart, leaving out the final tilde.
                    if (copyStart > 0)
                    {
                        Array.Copy(chars, copyStart, buffer, length, chars.Length - 1 - copyStart);
                        length += chars.Length - 1 - copyStart;
                    }
                    if (hasWildcard)
                    {
                        // Trim to the used length, since WildcardMatcher receives the array
                        // itself.
                        if (length != buffer.Length)
                        {
                            chars = new char[length];
                            Array.Copy(buffer, 0, chars, 0, length);
                            buffer = chars;
                        }
                        return new WildcardMatcher(buffer, caseSensitive, false);
                    }
                    // Every * or ? was escaped, so the result is a literal with each ~ removed and
                    // the character after it kept.
                    if (hasEscape)
                    {
                        int removed = 0;
                        index = 0;
                        while (index < length)
                        {
                            if (buffer[index] == '~')
                            {
                                buffer[index - removed] = buffer[index + 1];
                                removed++;
                                index++;
                            }
                            else if (removed > 0)
                            {
                                buffer[index - removed] = buffer[index];
                            }
                            index++;
                        }
                        return CreateLiteral(new string(buffer, 0, length - removed), caseSensitive, settings);
                    }
                    return CreateLiteral(new string(buffer, 0, length), caseSensitive, settings);
                }
                // Not mode 2 and nothing buffered: the trailing tilde is kept.
                if (length < 1)
                {
                    if (hasWildcard)
                    {
                        // Appending a ~ turns the trailing lone tilde into ~~ for the wildcard
                        // matcher.
                        buffer = new char[chars.Length + 1];
                        Array.Copy(chars, 0, buffer, 0, chars.Length);
                        buffer[chars.Length] = '~';
                        return new WildcardMatcher(buffer, caseSensitive, false);
                    }
                    if (hasEscape)
                    {
                        // Same unescape as in mode 2, after which the final ~ is written back at
                        // the new end.
                        index = 0;
                        while (index < chars.Length - 1)
                        {
                            if (chars[index] == '~')
                            {
                                chars[index - length] = chars[index + 1];
                                length++;
                                index++;
                            }
                            else if (length > 0)
                            {
                                chars[index - length] = chars[index];
                            }
                            index++;
                        }
                        chars[chars.Length - 1 - length] = '~';
                        return CreateLiteral(new string(chars, 0, chars.Length - length), caseSensitive, settings);
                    }
                    return CreateLiteral(text, caseSensitive, settings);
                }
                // Flush the last run without the final tilde, which is re-added below.
                if (copyStart > 0)
                {
                    Array.Copy(chars, copyStart, buffer, length, chars.Length - 1 - copyStart);
                    length += chars.Length - 1 - copyStart;
                }
                if (hasWildcard)
                {
                    // Exactly two slots are needed after the content for the trailing ~~;
                    // reallocate when the size differs.
                    if (buffer.Length != length + 2)
                    {
                        chars = new char[length + 2];
                        Array.Copy(buffer, 0, chars, 0, length);
                        buffer = chars;
                    }
                    buffer[length] = '~';
                    buffer[length + 1] = '~';
                    return new WildcardMatcher(buffer, caseSensitive, false);
                }
                if (hasEscape)
                {
                    int removed = 0;
                    index = 0;
                    while (index < length)
                    {
                        if (buffer[index] == '~')
                        {
                            buffer[index - removed] = buffer[index + 1];
                            removed++;
                            index++;
                        }
                        else if (removed > 0)
                        {
                            buffer[index - removed] = buffer[index];
                        }
                        index++;
                    }
                    // After unescaping, the trailing ~ is written back as one literal character.
                    buffer[length - removed] = '~';
                    return CreateLiteral(new string(buffer, 0, length - removed + 1), caseSensitive, settings);
                }
                buffer[length++] = '~';
                return CreateLiteral(new string(buffer, 0, length), caseSensitive, settings);
            }
            // No trailing tilde. With nothing buffered, chars already hold the pattern.
            if (length < 1)
            {
                if (hasWildcard)
                {
                    return new WildcardMatcher(chars, caseSensitive, false);
                }
                // All * and ? were escaped; the last character cannot be an unpaired ~ here, so
                // reading index+1 stays in range.
                if (hasEscape)
                {
                    index = 0;
                    while (index < chars.Length)
                    {
                        if (chars[index] == '~')
                        {
                            chars[index - length] = chars[index + 1];
                            length++;
                            index++;
                        }
                        else if (length > 0)
                        {
                            chars[index - length] = chars[index];
                        }
                        index++;
                    }
                    return CreateLiteral(new string(chars, 0, chars.Length - length), caseSensitive, settings);
                }
                return CreateLiteral(text, caseSensitive, settings);
            }
            // Flush the final run into the buffer.
            if (copyStart > 0)
            {
                Array.Copy(chars, copyStart, buffer, length, chars.Length - copyStart);
                length += chars.Length - copyStart;
            }
            if (hasWildcard)
            {
                if (buffer.Length != length)
                {
                    chars = new char[length];
                    Array.Copy(buffer, 0, chars, 0, length);
                    buffer = chars;
                }
                return new WildcardMatcher(buffer, caseSensitive, false);
            }
            if (hasEscape)
            {
                int removed = 0;
                index = 0;
                while (index < length)
                {
                    if (buffer[index] == '~')
                    {
                        buffer[index - removed] = buffer[index + 1];
                        removed++;
                        index++;
                    }
                    else if (removed > 0)
                    {
                        buffer[index - removed] = buffer[index];
                    }
                    index++;
                }
                return CreateLiteral(new string(buffer, 0, length - removed), caseSensitive, settings);
            }
            return CreateLiteral(new string(buffer, 0, length), caseSensitive, settings);
        }
        // No ~ at all: without * the result is a literal or, if ? occurs, a WildcardMatcher.
        int position = text.IndexOf('*');
        if (position < 0)
        {
            if (text.IndexOf('?') < 0)
            {
                return CreateLiteral(text, caseSensitive, settings);
            }
            return new WildcardMatcher((caseSensitive ? text : text.ToUpper()).ToCharArray(), caseSensitive, false);
        }
        // Collapse runs of * after the first star. lastWasStar starts true because the scan begins
        // just past a star, and segmentStart has the same 0 and -1 meaning as copyStart above.
        // Example: A**B? becomes A*B?, and ** becomes *.
        position++;
        char[] letters = (caseSensitive ? text : text.ToUpper()).ToCharArray();
        if (position < letters.Length)
        {
            bool lastWasStar = true;
            char[] collapsed = null;
            int collapsedLength = 0;
            int segmentStart = 0;
            for (; position < letters.Length; position++)
            {
                if (letters[position] == '*')
                {
                    if (lastWasStar)
                    {
                        if (segmentStart > 0)
                        {
                            Array.Copy(letters, segmentStart, collapsed, collapsedLength, position - segmentStart);
                            collapsedLength += position - segmentStart;
                        }
                        else if (segmentStart > -1)
                        {
                            // Only characters are removed on this path, so n-1 slots suffice.
                            collapsed = new char[letters.Length - 1];
                            collapsedLength = position;
                            Array.Copy(letters, 0, collapsed, 0, collapsedLength);
                        }
                        segmentStart = -1;
                    }
                    else
                    {
                        lastWasStar = true;
                    }
                }
                else if (lastWasStar)
                {
                    lastWasStar = false;
                    if (segmentStart < 0)
                    {
                        segmentStart = position;
                    }
                }
            }
            // Flush the final run and trim, so letters holds exactly the collapsed pattern.
            if (collapsedLength > 0)
            {
                if (segmentStart > 0)
                {
                    Array.Copy(letters, segmentStart, collapsed, collapsedLength, letters.Length - segmentStart);
                    collapsedLength += letters.Length - segmentStart;
                }
                if (collapsed.Length == collapsedLength)
                {
                    letters = collapsed;
                }
                else
                {
                    letters = new char[collapsedLength];
                    Array.Copy(collapsed, 0, letters, 0, collapsedLength);
                }
            }
        }
        // Classify by star placement: * alone matches everything; *x*, *x and x* with no other *
        // or ? become contains, suffix and prefix matchers on x, which also receive settings; any
        // other shape needs WildcardMatcher. Example: *AB* gives a contains test on AB, while
        // *A?B* stays a wildcard.
        if (letters[0] == '*')
        {
            if (letters.Length == 1)
            {
                return new MatchAllMatcher(true);
            }
            if (letters[letters.Length - 1] == '*')
            {
                // Checks only the interior characters, indices n-2 down to 1.
                for (position = letters.Length - 2; position > 0; position--)
                {
                    if (letters[position] == '*' || letters[position] == '?')
                    {
                        return new WildcardMatcher(letters, caseSensitive, false);
                    }
                }
                return new ContainsMatcher(new string(letters, 1, letters.Length - 2), caseSensitive, settings);
            }
            for (position = letters.Length - 1; position > 0; position--)
            {
                if (letters[position] == '*' || letters[position] == '?')
                {
                    return new WildcardMatcher(letters, caseSensitive, false);
                }
            }
            return new SuffixMatcher(new string(letters, 1, letters.Length - 1), caseSensitive, settings);
        }
        // Trailing star only: scan every character before it, down to index 0.
        if (letters[letters.Length - 1] == '*')
        {
            for (position = letters.Length - 2; position > -1; position--)
            {
                if (letters[position] == '*' || letters[position] == '?')
                {
                    return new WildcardMatcher(letters, caseSensitive, false);
                }
            }
            return new PrefixMatcher(new string(letters, 0, letters.Length - 1), caseSensitive, settings);
        }
        return new WildcardMatcher(letters, caseSensitive, false);
    }
}
