/// <summary>
/// Reads tokens from an IRasterSurface, used as a character stream, and wraps each token as an
/// IIdentityProperties. GetDocument drives it: for each token it records the start position, column
/// value and line in the shared state, and stops with ParseSentinels.EndOfInput when the next
/// character is -1. It then calls the subclass's ParseRule, which consumes input through MatchChar,
/// MatchString, MatchRange and Advance, and may set a result or call MarkRetry. If ParseRule sets
/// nothing, CreateResult builds a ReferenceEntry from the recorded span. Match failures record the
/// error, which moves past the character, and throw, unless state.length is positive, in which case
/// they only set state.isClosed.
/// </summary>
internal abstract class TokenReaderBase : MemoParserBase, IDocumentSource
{
    /// <summary>
    /// Shared with subclasses. Every position query and match reads it, so it must be set before
    /// GetDocument or any match method runs.
    /// </summary>
    protected internal IRasterSurface surface;

    /// <summary>
    /// Consumes one token. It may leave state.frame null, set it through SetResult, or call
    /// MarkRetry to drop the token.
    /// </summary>
    public abstract void ParseRule();

    public TokenReaderBase(IRasterSurface surface)
    {
        this.surface = surface;
    }

    /// <summary>
    /// Passes readerState to the base constructor; the other overload relies on the base's
    /// parameterless constructor.
    /// </summary>
    public TokenReaderBase(IRasterSurface surface, ReaderState readerState) : base(readerState)
    {
        this.surface = surface;
    }

    /// <summary>
    /// Gets the stream reader.
    /// </summary>
    public virtual IRasterSurface GetInnerReader()
    {
        return surface;
    }

    /// <summary>
    /// Sets a new reader and resets the position state.
    /// </summary>
    /// <param name="reader">The new reader.</param>
    public virtual void SetInnerReader(IRasterSurface reader)
    {
        // Clearing the field first makes ResetState skip its Seek(0), so neither the old nor the
        // new reader is rewound. The token state is still cleared.
        surface = null;
        ResetState();
        surface = reader;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetSourceName()
    {
        return surface.GetSourceName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ICounterState GetCounter()
    {
        // The surface itself is returned as the counter state.
        return surface;
    }

    public virtual int GetLineNumber()
    {
        return surface.GetLineNumber();
    }

    public virtual int GetColumnNumber()
    {
        // The column is the surface's GetHeight value, the same value GetDocument stores in
        // state.count when a token starts.
        return surface.GetHeight();
    }

    public virtual int GetPosition()
    {
        // The position is the surface's GetLength value. GetDocument stores it in state.tagIndex
        // as the token start.
        return surface.GetLength();
    }

    public virtual string GetLexeme()
    {
        // Text set through SetLexeme takes precedence. Otherwise the lexeme is read from the token
        // start to the last consumed position, so start 5 and position 9 read GetPixelValue(5, 8).
        if (state.text != null)
        {
            return state.text;
        }
        return surface.GetPixelValue(state.tagIndex, GetPosition() - 1);
    }

    public virtual void SetLexeme(string text)
    {
        state.text = text;
    }

    public override void ResetState()
    {
        base.ResetState();
        // The surface is rewound only if one is set. Token fields are reset only if a state object
        // exists: positions go to -1, marker and index to 0, and frame and text to null.
        if (surface != null)
        {
            surface.Seek(0);
        }
        if (state == null)
        {
            return;
        }
        state.frame = null;
        state.marker = 0;
        state.index = 0;
        state.tagIndex = -1;
        state.count = -1;
        state.depth = -1;
        state.text = null;
    }

    public virtual IIdentityProperties GetDocument()
    {
        IIdentityProperties result;
        while (true)
        {
            // Each attempt clears the per-token fields and snapshots start position, column and
            // line before looking at input, so a retried token starts fresh.
            state.frame = null;
            state.index = 0;
            state.tagIndex = surface.GetLength();
            state.count = surface.GetHeight();
            state.depth = surface.GetLineNumber();
            state.text = null;
            // A next character of -1 marks end of input and returns the shared EndOfInput object.
            if (surface.Advance(1) == -1)
            {
                return ParseSentinels.EndOfInput;
            }
            try
            {
                ParseRule();
                // A null frame means ParseRule chose no result, so CreateResult builds one from
                // the recorded span.
                if (state.frame == null)
                {
                    CreateResult();
                }
                else if (state.frame == ParseSentinels.Skipped)
                {
                    // Frames are compared by reference, so only the Skipped instance set by
                    // MarkRetry restarts the loop. Empty, though built with the same value, would
                    // be returned as a result.
                    continue;
                }
                result = state.frame;
            }
            catch (NamedSpan spanError)
            {
                // NamedSpan errors are logged, and RecordError steps past the current character
                // before the next attempt.
                ReportError(spanError);
                RecordError(spanError);
                continue;
            }
            catch (ReferenceResolutionException error)
            {
                // Other parse errors are only logged. The match methods have already called
                // RecordError before throwing, so the input has moved on.
                ReportError(error);
                continue;
            }
            // Reached only after a result was stored, so result is always assigned here.
            break;
        }
        return result;
    }

    public void MarkRetry()
    {
        // Makes GetDocument discard the current token and read the next one.
        state.frame = ParseSentinels.Skipped;
    }

    public virtual void SetResult(IIdentityProperties value)
    {
        state.frame = value;
    }

    public virtual IIdentityProperties CreateResult()
    {
        // The entry spans from the start position in tagIndex to the last consumed position
        // (position minus 1), along with marker and index.
        IIdentityProperties result = new ReferenceEntry(surface, state.marker, state.index, state.tagIndex, GetPosition() - 1);
        // Version, name and revision take the start line, the explicit lexeme (null if none was
        // set) and the start column value.
        result.SetVersion(state.depth);
        result.SetName(state.text);
        result.SetRevision(state.count);
        // Stored as state.frame so that GetDocument returns it.
        SetResult(result);
        return result;
    }

    /// <summary>
    /// Asserts a string of characters in the data stream.
    /// </summary>
    /// <param name="text">The string to assert.</param>
    public virtual void MatchString(string text)
    {
        int position = 0;
        while (position < text.Length)
        {
            // Each character is checked against the next input character and consumed only on a
            // match. An empty string matches without touching the input or isClosed.
            if (surface.Advance(1) != text[position])
            {
                // When state.length is positive, a mismatch sets isClosed and returns quietly,
                // leaving the characters already matched consumed.
                if (state.length > 0)
                {
                    state.isClosed = true;
                    return;
                }
                // Otherwise the error carries the expected character, and RecordError consumes the
                // offending character before the throw.
                IndexedItem error = new IndexedItem((int)text[position], surface);
                RecordError(error);
                throw error;
            }
            position++;
            surface.Reset();
            state.isClosed = false;
        }
    }

    public virtual void Advance()
    {
        // Consumes one character without checking it.
        surface.Reset();
    }

    /// <summary>
    /// Asserts a single character in the data stream and advances the position.
    /// </summary>
    /// <param name="value">The number to assert.</param>
    public virtual void MatchChar(int value)
    {
        // Same mismatch handling as MatchString, applied to a single expected value.
        if (surface.Advance(1) != value)
        {
            if (state.length > 0)
            {
                state.isClosed = true;
                return;
            }
            IndexedItem error = new IndexedItem(value, surface);
            RecordError(error);
            throw error;
        }
        surface.Reset();
        state.isClosed = false;
    }

    /// <summary>
    /// Asserts a range of characters in the data stream and advances the position.
    /// </summary>
    /// <param name="min">The first number to assert.</param>
    /// <param name="max">The last number to assert.</param>
    public virtual void MatchRange(int min, int max)
    {
        // Both bounds are inclusive, so MatchRange(48, 57) accepts 48 and 57 themselves. On
        // failure the error carries both bounds.
        if (surface.Advance(1) < min || surface.Advance(1) > max)
        {
            if (state.length > 0)
            {
                state.isClosed = true;
                return;
            }
            GridPosition error = new GridPosition(min, max, surface);
            RecordError(error);
            throw error;
        }
        surface.Reset();
        state.isClosed = false;
    }

    /// <summary>
    /// Advances the stream position.
    /// </summary>
    public virtual void RecordError(ReferenceResolutionException error)
    {
        // Called by the match methods before they throw, and by GetDocument for NamedSpan errors.
        surface.Reset();
    }

    public override void ReportError(ReferenceResolutionException error)
    {
        // Passes the rule names and the error to LogError.
        LogError(GetRuleNames(), error);
    }

    public override string DescribeError(ReferenceResolutionException error, string[] ruleNames)
    {
        string message = null;
        GridPosition range;
        TargetDescriptor diagnostic, target;
        // The first matching type check wins, so the order matters when an error type derives from
        // another checked type.
        if (error is IndexedItem)
        {
            IndexedItem expected = (IndexedItem)error;
            message = ResourceStrings2.GetString(-923329575) + FormatChar(error.GetLineNumber()) + ResourceStrings2.GetString(-923334691) + FormatChar(expected.GetIndex());
        }
        else if (error is NamedSpan)
        {
            NamedSpan span = (NamedSpan)error;
            message = ResourceStrings2.GetString(-923329603) + FormatChar(span.GetLineNumber());
        }
        else if (error is IndexedWrapper)
        {
            IndexedWrapper wrapper = (IndexedWrapper)error;
            message = ResourceStrings2.GetString(-923329693) + FormatChar(wrapper.GetLineNumber());
        }
        else if (error is DiagnosticInfo)
        {
            diagnostic = (TargetDescriptor)error;
            message = ResourceStrings2.GetString(-923329575) + FormatChar(diagnostic.GetLineNumber()) + ResourceStrings2.GetString(-923334886) + diagnostic.Target?.ToString();
        }
        else if (error is TargetDescriptor)
        {
            target = (TargetDescriptor)error;
            message = ResourceStrings2.GetString(-923329575) + FormatChar(target.GetLineNumber()) + ResourceStrings2.GetString(-923334886) + target.Target?.ToString();
        }
        else if (error is GridPosition)
        {
            range = (GridPosition)error;
            message = ResourceStrings2.GetString(-923329575) + FormatChar(range.GetLineNumber()) + ResourceStrings2.GetString(-923334886) + FormatChar(range.GetRow()) + ResourceStrings2.GetString(-923329757) + FormatChar(range.GetColumn());
        }
        else
        {
            // Error types not listed here fall back to the base description.
            message = base.DescribeError(error, ruleNames);
        }
        return message;
    }

    public static string FormatChar(int value)
    {
        string text;
        // -1 prints the end-of-file text, and tab (9), line feed (10) and carriage return (13) get
        // their own resource strings. Any other value is shown as its char.
        if (value == -1)
        {
            text = ResourceKeys5.EndOfFile;
        }
        else
        {
            switch (value)
            {
            case 9:
                text = ResourceStrings2.GetString(-923329743);
                break;
            case 10:
                text = ResourceStrings2.GetString(-923329750);
                break;
            case 13:
                text = ResourceStrings2.GetString(-923329736);
                break;
            default:
                text = System.Convert.ToString((char)value);
                break;
            }
        }
        // The chosen text is wrapped in the same resource string on both sides.
        return ResourceStrings2.GetString(-923333390) + text + ResourceStrings2.GetString(-923333390);
    }

    public virtual void ReportExpectedChar(string name, int length)
    {
        string[] parts = new string[5];
        // The current character is the surface's GetPixelIndex(1), cut to 16 bits. The message is
        // that character, then line and column, separated by resource strings.
        char current = (char)(ushort)surface.GetPixelIndex(1);
        parts[0] = current.ToString();
        parts[1] = ResourceStrings2.GetString(-923329777);
        parts[2] = GetLineNumber().ToString();
        parts[3] = ResourceStrings2.GetString(-923330392);
        parts[4] = GetColumnNumber().ToString();
        string message = string.Concat(parts);
        // The message goes to OnNamedValueSet together with the caller's name and length.
        base.OnNamedValueSet(name, length, message);
    }

    public virtual void ReportUnexpectedChar(string name, int length)
    {
        string[] parts = new string[5];
        char current = (char)(ushort)surface.GetPixelIndex(1);
        parts[0] = current.ToString();
        parts[1] = ResourceStrings2.GetString(-923329777);
        parts[2] = GetLineNumber().ToString();
        parts[3] = ResourceStrings2.GetString(-923330392);
        parts[4] = GetColumnNumber().ToString();
        string message = string.Concat(parts);
        // Builds the same message as ReportExpectedChar but passes it to OnNamedValueChanged.
        base.OnNamedValueChanged(name, length, message);
    }
}
