/*
 * Collects several small helpers: palette comparison and counting over ARGB colors read by index,
 * a builder that turns a computed style's list-style-image value into a gradient value, a plain
 * color record, a character-level token reader, two qualified-name match rules, a boolean media
 * flag rule and an exception type. The token reader carries most of the logic. NextToken records
 * the start position in the shared State, calls the subclass's DispatchToken, and then either
 * builds a token from the recorded start and the current end or loops again when the retry marker
 * was set. ExpectChar, ExpectString and ExpectCharRange advance Source on a match. While
 * State.BacktrackLevel is positive they only set State.IsNested instead of throwing.
 */
using System;
using System.Collections.Generic;

[SingleUse]
internal static class ColorPaletteComparer
{
    [SingleUse]
    public static bool IsPaletteSizeSufficient(SelneNo.IColorPalette palette, int bitsPerPixel)
    {
        // A null palette gives false; otherwise the palette needs at least 2^bitsPerPixel entries,
        // for example 256 entries for 8 bits.
        return palette != null && palette.EntriesCount >= Math.Pow(2.0, bitsPerPixel);
    }

    [SingleUse]
    public static int CountDistinctColors(SelneNo.IColorPalette palette)
    {
        // The number of distinct colors is the number of keys in the occurrence map, so palette
        // must not be null.
        return CountColorOccurrences(palette).Count;
    }

    [SingleUse]
    public static IDictionary<int, int> CountColorOccurrences(SelneNo.IColorPalette palette)
    {
        // Capacity is preset to the entry count, which bounds the number of distinct keys.
        var dictionary = new Dictionary<int, int>(palette.EntriesCount);
        // Each ARGB value is a key counting its repeats, so entries red, red, blue give red:2 and
        // blue:1.
        foreach (var item in EnumerateArgbColors(palette))
        {
            if (dictionary.TryGetValue(item, out var value2))
            {
                dictionary[item] = value2 + 1;
            }
            else
            {
                dictionary[item] = 1;
            }
        }

        return dictionary;
    }

    [SingleUse]
    public static IEnumerable<int> EnumerateArgbColors(SelneNo.IColorPalette palette)
    {
        // Colors are yielded lazily in index order, and EntriesCount is read again on every
        // iteration.
        for (int i = 0; i < palette.EntriesCount; i++)
        {
            yield return palette.GetArgb32Color(i);
        }
    }

    [SingleUse]
    public static bool ArePalettesEqual(SelneNo.IColorPalette first, SelneNo.IColorPalette second)
    {
        // Reference equality returns true for the same instance and also when both are null.
        if (first == second)
        {
            return true;
        }

        int num = first?.EntriesCount ?? 0;
        // Both-null was handled above, so this rejects exactly one null or differing entry counts.
        if (first == null || second == null || num != (second?.EntriesCount ?? 0))
        {
            return false;
        }

        // Entries are compared by position, and the first mismatch ends the loop with false.
        for (int i = 0; i < num; i++)
        {
            bool flag = first.GetArgb32Color(i) == second.GetArgb32Color(i);
            if (!flag)
            {
                return flag;
            }
        }

        return true;
    }
}
/// <summary>
/// Wraps a computed style; instances are made only through Create.
/// </summary>
internal sealed class ListStyleImageBuilder : StyleResolverBase
{
    private ListStyleImageBuilder(ComputedStyle style)
    : base(style)
    {
    }

    internal static ListStyleImageBuilder Create(ComputedStyle style)
    {
        return new ListStyleImageBuilder(style);
    }

    public GradientValue BuildListStyleImage()
    {
        // Reads the ListStyleImage property through the base resolver and hands that raw value to
        // GradientValue.Create.
        return GradientValue.Create(GetPropertyValue(CssProperty2.ListStyleImage));
    }
}
/// <summary>
/// Holds a packed ARGB value beside separate channel bytes; nothing here keeps the two in step.
/// </summary>
internal sealed class DictionaryState
{
    public int Argb;

    public byte Red;

    public byte Green;

    public byte Blue;
}
internal abstract class TokenReaderBase : ParserBase, ICharSource
{
    /// <summary>
    /// Every positional method reads this source, so it must be set before tokens are read.
    /// </summary>
    protected internal IGridIndex Source;

    public abstract void DispatchToken();

    public TokenReaderBase()
    {
    }

    public TokenReaderBase(IGridIndex source)
    {
        Source = source;
    }

    public TokenReaderBase(IGridIndex source, ParserState state)
    : base(state)
    {
        Source = source;
    }

    public virtual IGridIndex GetSource()
    {
        return Source;
    }

    public virtual void SetSource(IGridIndex source)
    {
        // Source is cleared first so ResetState skips rewinding it; the newly assigned source
        // therefore keeps its own offset.
        Source = null;
        ResetState();
        Source = source;
    }

    public override string Name
    {
        get
        {
            return Source.GetLabel();
        }
    }

    public override IIndexProvider GetTokenSource()
    {
        return Source;
    }

    /// <summary>
    /// Line, column and end index come from Source.GetStart, GetEnd and GetPrevious, and NextToken
    /// records the same three values.
    /// </summary>
    public virtual int GetLine()
    {
        return Source.GetStart();
    }

    public virtual int GetColumn()
    {
        return Source.GetEnd();
    }

    public virtual int GetEndIndex()
    {
        return Source.GetPrevious();
    }

    public virtual string GetMatchedText()
    {
        // A label set through SetMatchedText takes precedence over the source text; otherwise the
        // range ends at GetEndIndex() - 1, the same bound MakeToken uses.
        if (State.Label != null)
        {
            return State.Label;
        }

        return Source.GetRange(State.TokenStartIndex, GetEndIndex() - 1);
    }

    public virtual void SetMatchedText(string text)
    {
        State.Label = text;
    }

    /// <summary>
    /// Rewinds Source to offset 0 and marks the token start, line and column as unset with -1.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();
        if (Source != null)
        {
            Source.SetOffset(0);
        }

        if (State != null)
        {
            State.Token = null;
            State.LevelLimit = 0;
            State.LevelIndex = 0;
            State.TokenStartIndex = -1;
            State.TokenColumn = -1;
            State.TokenLine = -1;
            State.Label = null;
        }
    }

    public virtual IRegion NextToken()
    {
        IRegion result;
        while (true)
        {
            State.Token = null;
            State.LevelIndex = 0;
            // The start position is captured before dispatch, so MakeToken spans everything
            // DispatchToken consumes.
            State.TokenStartIndex = Source.GetPrevious();
            State.TokenColumn = Source.GetEnd();
            State.TokenLine = Source.GetStart();
            State.Label = null;
            // A lookahead of -1 means the input is exhausted, and UnsetValue is returned instead
            // of a token.
            if (Source.GetIndex(1) == -1)
            {
                return LayoutConstants.UnsetValue;
            }

            try
            {
                DispatchToken();
                // If DispatchToken set no token, a default one is built from the recorded
                // positions.
                if (State.Token == null)
                {
                    MakeToken();
                }
                else if (State.Token == LayoutConstants.DefaultValue)
                {
                    // DefaultValue is the marker left by RequestRetry, so the matched text is
                    // dropped and the next token is read.
                    continue;
                }

                result = State.Token;
                break;
            }
            catch (LabeledSpan ex)
            {
                // HandleError calls Source.Reset, the same call ConsumeChar uses, so the loop
                // moves past the failing input before it tries again.
                ReportException(ex);
                HandleError(ex);
            }
            catch (ImageLoadException e)
            {
                // Other load errors are only reported; Source is not advanced before the loop
                // repeats.
                ReportException(e);
            }
        }

        return result;
    }

    public void RequestRetry()
    {
        State.Token = LayoutConstants.DefaultValue;
    }

    public virtual void SetResult(IRegion token)
    {
        State.Token = token;
    }

    public virtual IRegion MakeToken()
    {
        // The token covers TokenStartIndex through GetEndIndex() - 1, with line, label and column
        // copied from State afterwards.
        IndexedRecord2 token = new IndexedRecord2(Source, State.LevelLimit, State.LevelIndex, State.TokenStartIndex, GetEndIndex() - 1);
        token.SetX(State.TokenLine);
        token.SetName(State.Label);
        token.SetY(State.TokenColumn);
        SetResult(token);
        return token;
    }

    /// <summary>
    /// Compares one character at a time. In backtracking mode a mismatch keeps the characters
    /// already consumed, so expecting "abc" on "abx" consumes a and b and then sets IsNested.
    /// </summary>
    public virtual void ExpectString(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (Source.GetIndex(1) != text[i])
            {
                if (State.BacktrackLevel > 0)
                {
                    State.IsNested = true;
                    return;
                }

                // Outside backtracking the error holds the expected character and Source,
                // HandleError advances one step, and the error is thrown.
                NumberedEntry ex = new NumberedEntry(text[i], Source);
                HandleError(ex);
                throw ex;
            }

            Source.Reset();
            State.IsNested = false;
        }
    }

    public virtual void ConsumeChar()
    {
        Source.Reset();
    }

    public virtual void ExpectChar(int expected)
    {
        if (Source.GetIndex(1) != expected)
        {
            if (State.BacktrackLevel > 0)
            {
                State.IsNested = true;
                return;
            }

            NumberedEntry ex = new NumberedEntry(expected, Source);
            HandleError(ex);
            throw ex;
        }

        Source.Reset();
        State.IsNested = false;
    }

    public virtual void ExpectCharRange(int low, int high)
    {
        // Both bounds are inclusive, so a low of '0' and a high of '9' accept every decimal digit.
        if (Source.GetIndex(1) < low || Source.GetIndex(1) > high)
        {
            if (State.BacktrackLevel > 0)
            {
                State.IsNested = true;
                return;
            }

            GridCell ex = new GridCell(low, high, Source);
            HandleError(ex);
            throw ex;
        }

        Source.Reset();
        State.IsNested = false;
    }

    public virtual void HandleError(ImageLoadException error)
    {
        Source.Reset();
    }

    public override void ReportException(ImageLoadException error)
    {
        LogError(GetTokenNames(), error);
    }

    public override string BuildErrorMessage(ImageLoadException error, string[] tokenNames)
    {
        string result;
        // Chooses the message by the runtime error type, and any unlisted type falls back to the
        // base message.
        if (error is NumberedEntry numberedEntry)
        {
            result = StringTable.GetString(1522930664) + EscapeChar(error.GetOffset()) + StringTable.GetString(1522931692) + EscapeChar(numberedEntry.GetIndex());
        }
        else
        {
            if (error is LabeledSpan labeledSpan)
            {
                result = StringTable.GetString(1522930636) + EscapeChar(labeledSpan.GetOffset());
            }
            else
            {
                if (error is IndexedItem indexedItem)
                {
                    result = StringTable.GetString(1522930582) + EscapeChar(indexedItem.GetOffset());
                }
                else
                {
                    if (error is RasterSignatureDescriptor descriptor)
                    {
                        result = StringTable.GetString(1522930664) + EscapeChar(descriptor.GetOffset()) + StringTable.GetString(1522931241) + descriptor.owner?.ToString();
                    }
                    else if (error is ContextualElement element)
                    {
                        result = StringTable.GetString(1522930664) + EscapeChar(element.GetOffset()) + StringTable.GetString(1522931241) + element.owner?.ToString();
                    }
                    else if (error is GridCell gridCell)
                    {
                        result = StringTable.GetString(1522930664) + EscapeChar(gridCell.GetOffset()) + StringTable.GetString(1522931241) + EscapeChar(gridCell.GetColumn2()) + StringTable.GetString(1522930262) + EscapeChar(gridCell.GetRow());
                    }
                    else
                    {
                        result = base.BuildErrorMessage(error, tokenNames);
                    }
                }
            }
        }

        return result;
    }

    public static string EscapeChar(int value)
    {
        // Carriage return, tab and newline map to table strings and -1 maps to
        // StringTable2.FirstKey. Every other value is cast to a char.
        string text = value switch
        {
            13 => StringTable.GetString(1522930251),
            9 => StringTable.GetString(1522930240),
            10 => StringTable.GetString(1522930265),
            -1 => StringTable2.FirstKey,
            _ => Convert.ToString((char)value),
        };
        // The same table string wraps the text on both sides.
        return StringTable.GetString(1522931961) + text + StringTable.GetString(1522931961);
    }

    public virtual void ReportExpectedAt(string name, int position)
    {
        // Builds text from the character at Source.GetCount(1) plus the current line and column,
        // then passes it to the base handler.
        string text = ((char)Source.GetCount(1)).ToString() + StringTable.GetString(1522930226) + GetLine() + StringTable.GetString(1522931419) + GetColumn();
        base.OnAttributeSet(name, position, text);
    }

    public virtual void ReportUnexpectedAt(string name, int position)
    {
        string text = ((char)Source.GetCount(1)).ToString() + StringTable.GetString(1522930226) + GetLine() + StringTable.GetString(1522931419) + GetColumn();
        base.OnAttributeChanged(name, position, text);
    }
}
internal sealed class SimpleMatchRule : XmlNamedValue
{
    public SimpleMatchRule(string localName, string namespaceUri)
    : base(localName, namespaceUri, null)
    {
    }

    public override bool Matches(IScopedConfig config, string text)
    {
        // Matches on the qualified name alone, and the text argument is ignored.
        return HasQualifiedName(config);
    }
}
internal sealed class PatternMatchRule : XmlNamedValue
{
    public PatternMatchRule(string localName, string namespaceUri, string value)
    : base(localName, namespaceUri, value)
    {
    }

    public override string GetName()
    {
        // The display name combines the local name and the value between table strings.
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945904) + Value() + StringTable.GetString(1522945197);
    }

    public override bool Matches(IScopedConfig config, string text)
    {
        if (!HasQualifiedName(config))
        {
            return false;
        }

        // An empty or null pattern never matches, even when the qualified name does.
        if (string.IsNullOrEmpty(Value()))
        {
            return false;
        }

        string resolved = ResolveQualifiedName(config);
        if (resolved.Length == 0)
        {
            return false;
        }

        // An ordinal, case-sensitive substring test, so a value of "bar" matches a resolved name
        // of "foobar".
        return resolved.Contains(Value());
    }
}
internal sealed class BooleanFlagMatchRule : CountedItemBase
{
    public BooleanFlagMatchRule(string name, ValueCodeBase valueCode)
    : base(name, valueCode)
    {
    }

    public BooleanFlagMatchRule(string name)
    : base(name, CssValues.CssValueSet.Boolean)
    {
    }

    public override bool MatchesBooleanFlag(MediaQueryContext context)
    {
        // One item requires color enabled and zero items requires it disabled; any other count,
        // such as 2, always gives false.
        if ((GetItemCount() == 1 && context.GetColorEnabled()) || (GetItemCount() == 0 && !context.GetColorEnabled()))
        {
            return true;
        }

        return false;
    }
}
internal sealed class ParseFailureException : ColorProfileException
{
    public ParseFailureException()
    {
    }

    public ParseFailureException(string message)
    : base(message)
    {
    }

    public ParseFailureException(string message, Exception innerException)
    : base(message, innerException)
    {
    }

    /// <summary>
    /// This constructor restores the exception from serialized data by passing the info and context
    /// to the base type.
    /// </summary>
    public ParseFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    : base(info, context)
    {
    }
}
