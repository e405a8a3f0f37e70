/// <summary>
/// A cursor over CSS tokens that reads or skips whitespace and finds token kinds. Source returns
/// the text spanning from the first token's start to the last token's end, taken from the first
/// token's base string, so the cursor must hold at least one token. ConsumeToken advances until it
/// finds a token of the given kind; when consume is false it rewinds one step so that token is read
/// next. On no match the cursor is left at the end. SkipWhitespace consumes at most one whitespace
/// token and otherwise rewinds. CountTokens counts consecutive whitespace runs, stops after an
/// EndToken or before any other token, and wraps its byte count after 255.
/// </summary>
internal sealed class TokenCursor : SequenceCursor2<ITokenProvider>, IContentProvider3 {
    public SubString Source {
        get {
            string baseString = GetSource()[0].Source.BaseString();
            int startIndex = GetSource()[0].Source.StartIndexOf();
            return SubString.CreateBetween(baseString, startIndex, GetSource()[GetSource().Count - 1].Source.EndIndex());
        }
    }

    public bool ConsumeToken(CssTokenKind kind, bool consume) {
        while (!IsAtEnd()) {
            if (Next().ValueKind == kind) {
                if (!consume) {
                    Rewind(1);
                }
                return true;
            }
        }
        return false;
    }

    public bool SkipWhitespace() {
        if (IsAtEnd()) {
            return false;
        }
        if (Next().ValueKind == CssTokenKind.WhitespaceToken) {
            return true;
        }
        Rewind(1);
        return false;
    }

    public byte CountTokens() {
        if (IsAtEnd()) {
            return 0;
        }
        byte count = 0;
        while (!IsAtEnd()) {
            ITokenProvider token = Next();
            if (token is EndToken) {
                break;
            }
            if (token is WhitespaceRun) {
                count++;
            } else {
                Rewind(1);
                break;
            }
        }
        return count;
    }
}
