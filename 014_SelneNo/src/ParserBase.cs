/// <summary>
/// Base for character-level scanners that turn a CharReader into tokens. NextToken records the
/// start position in State and lets the subclass's ParseStep consume characters through the Match
/// methods. It then takes the token ParseStep set, builds a TokenSpan from the consumed range, or
/// skips the text when Ignore was called. Scan errors are reported through HandleError and scanning
/// restarts, and FormatError turns each error type into a message.
/// </summary>
internal abstract class ParserBase : ReaderBase, ITokenSource {
    protected internal CharReader Source;
    public abstract void ParseStep();
    public ParserBase(CharReader input) {
        Source = input;
    }
    public ParserBase(CharReader input, ParserState3 state) : base(state) {
        Source = input;
    }
    public virtual CharReader GetSource() {
        return Source;
    }
    public virtual void SetSource(CharReader input) {
        // Source is cleared first so Reset does not rewind the old input before the new one is
        // attached.
        Source = null;
        Reset();
        Source = input;
    }
    public override string GetSourceName() {
        return Source.GetSourceName();
    }
    public override ICounterState GetInput() {
        return Source;
    }
    public virtual int GetLine() {
        return Source.GetLine();
    }
    public virtual int GetLineEnd() {
        return Source.GetLineEnd();
    }
    public virtual int GetCurrentIndex() {
        return Source.Total();
    }
    public virtual string GetCapturedText() {
        if (State.Text != null) {
            return State.Text;
        }
        // Without explicit text, the captured range runs from StartIndex to the index just before
        // the current one.
        return Source.GetSubstring(State.StartIndex, GetCurrentIndex() - 1);
    }
    public virtual void SetCapturedText(string text) {
        State.Text = text;
    }
    public override void Reset() {
        base.Reset();
        if (Source != null) {
            Source.Rewind(0);
        }
        if (State == null) {
            return;
        }
        State.Owner = null;
        State.Kind = 0;
        State.Offset = 0;
        // -1 marks the start fields as unset until NextToken fills them.
        State.StartIndex = -1;
        State.Column = -1;
        State.StartLine = -1;
        State.Text = null;
    }
    public virtual IGlyphEntry NextToken() {
        IGlyphEntry token;
        while (true) {
            State.Owner = null;
            State.Offset = 0;
            State.StartIndex = Source.Total();
            State.Column = Source.GetLineEnd();
            State.StartLine = Source.GetLine();
            State.Text = null;
            // When Adjust(1) returns -1 the input has ended, and Defaults3.Unbounded is returned
            // instead of a token.
            if (Source.Adjust(1) == -1) {
                return Defaults3.Unbounded;
            }
            try {
                ParseStep();
                // If ParseStep set no token, one is built from the scanned range;
                // Defaults3.Default, set by Ignore, discards the text and scans again.
                if (State.Owner == null) {
                    CreateResult();
                } else if (State.Owner == Defaults3.Default) {
                    continue;
                }
                token = State.Owner;
            } catch (NamedRange noViable) {
                HandleError(noViable);
                RecordError(noViable);
                continue;
            } catch (ReaderException error) {
                HandleError(error);
                continue;
            }
            break;
        }
        return token;
    }
    /// <summary>
    /// Marks the current text for skipping, so NextToken starts a new token instead of returning
    /// one.
    /// </summary>
    public void Ignore() {
        State.Owner = Defaults3.Default;
    }
    public virtual void SetResult(IGlyphEntry token) {
        State.Owner = token;
    }
    public virtual IGlyphEntry CreateResult() {
        // The token covers StartIndex through the last consumed index and carries the line and
        // column saved when the scan began.
        IGlyphEntry token = new TokenSpan(Source, State.Kind, State.Offset, State.StartIndex, GetCurrentIndex() - 1);
        token.SetTopEdge(State.StartLine);
        token.SetCaption(State.Text);
        token.SetRightEdge(State.Column);
        SetResult(token);
        return token;
    }
    public virtual void MatchString(string text) {
        int i = 0;
        while (i < text.Length) {
            if (Source.Adjust(1) != text[i]) {
                // With State.MaxDepth above zero, a mismatch only sets State.Failed and returns,
                // so the caller must check it; characters matched before the mismatch stay
                // consumed.
                if (State.MaxDepth > 0) {
                    State.Failed = true;
                    return;
                }
                NumberedRecord error = new NumberedRecord(text[i], Source);
                RecordError(error);
                throw error;
            }
            i++;
            // Each matched character is passed with Source.Reset before the next one is compared.
            Source.Reset();
            State.Failed = false;
        }
    }
    public virtual void Advance() {
        Source.Reset();
    }
    public virtual void MatchChar(int value) {
        if (Source.Adjust(1) != value) {
            if (State.MaxDepth > 0) {
                State.Failed = true;
                return;
            }
            NumberedRecord error = new NumberedRecord(value, Source);
            RecordError(error);
            throw error;
        }
        Source.Reset();
        State.Failed = false;
    }
    public virtual void MatchRange(int low, int high) {
        // Bounds are inclusive: the next character must lie between low and high.
        if (Source.Adjust(1) < low || Source.Adjust(1) > high) {
            if (State.MaxDepth > 0) {
                State.Failed = true;
                return;
            }
            OffsetPair error = new OffsetPair(low, high, Source);
            RecordError(error);
            throw error;
        }
        Source.Reset();
        State.Failed = false;
    }
    public virtual void RecordError(ReaderException error) {
        Source.Reset();
    }
    public override void HandleError(ReaderException error) {
        DisplayError(GetTokenNames(), error);
    }
    public override string FormatError(ReaderException error, string[] tokenNames) {
        string message = null;
        if (error is NumberedRecord mismatched) {
            message = StringDecoder.DecodeString(312692658) + FormatChar(error.GetLine()) + StringDecoder.DecodeString(312691638) + FormatChar(mismatched.GetNumber());
        } else if (error is NamedRange noViable) {
            message = StringDecoder.DecodeString(312692566) + FormatChar(noViable.GetLine());
        } else if (error is IndexedWrapper early) {
            message = StringDecoder.DecodeString(312692492) + FormatChar(early.GetLine());
        } else if (error is StatusReport) {
            ReportLine notSet = (ReportLine)error;
            message = StringDecoder.DecodeString(312692658) + FormatChar(notSet.GetLine()) + StringDecoder.DecodeString(312691445) + notSet.Target?.ToString();
        } else if (error is ReportLine mismatchedSet) {
            message = StringDecoder.DecodeString(312692658) + FormatChar(mismatchedSet.GetLine()) + StringDecoder.DecodeString(312691445) + mismatchedSet.Target?.ToString();
        } else if (error is OffsetPair range) {
            message = StringDecoder.DecodeString(312692658) + FormatChar(range.GetLine()) + StringDecoder.DecodeString(312691445) + FormatChar(range.GetOffsetX()) + StringDecoder.DecodeString(312692428) + FormatChar(range.GetOffsetY());
        } else {
            message = base.FormatError(error, tokenNames);
        }
        return message;
    }
    /// <summary>
    /// Quotes a character for messages: -1 becomes ResourceLabels.PrimaryLabel, and line feed, tab
    /// and carriage return get their own decoded strings. Any other value is shown as the character
    /// itself.
    /// </summary>
    public static string FormatChar(int value) {
        string text;
        switch (value) {
            case -1:
                text = ResourceLabels.PrimaryLabel;
                break;
            case 10:
                text = StringDecoder.DecodeString(312692421);
                break;
            case 9:
                text = StringDecoder.DecodeString(312692442);
                break;
            case 13:
                text = StringDecoder.DecodeString(312692435);
                break;
            default:
                text = System.Convert.ToString((char)value);
                break;
        }
        return StringDecoder.DecodeString(312688712) + text + StringDecoder.DecodeString(312688712);
    }
    public virtual void ReportExpected(string ruleName, int ruleIndex) {
        // Describes the input at the failure point as the next character, followed by the current
        // line and line-end values.
        string inputSymbol = string.Concat(new string[] {
            ((char)(ushort)Source.Peek(1)).ToString(),
            StringDecoder.DecodeString(312692456),
            GetLine().ToString(),
            StringDecoder.DecodeString(312691267),
            GetLineEnd().ToString()
        });
        base.ReportExpected(ruleName, ruleIndex, inputSymbol);
    }
    public virtual void ReportExpectedDetail(string ruleName, int ruleIndex) {
        string inputSymbol = string.Concat(new string[] {
            ((char)(ushort)Source.Peek(1)).ToString(),
            StringDecoder.DecodeString(312692456),
            GetLine().ToString(),
            StringDecoder.DecodeString(312691267),
            GetLineEnd().ToString()
        });
        base.ReportExpectedDetail(ruleName, ruleIndex, inputSymbol);
    }
}
