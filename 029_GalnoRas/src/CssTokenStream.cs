/*
 * A cursor over CSS component values that reads forward with Read and Rewind and looks ahead with
 * PeekRelative(n), where n = 1 is the next item and null means the sequence has ended. The
 * consuming helpers scan forward and discard tokens until they find a preserved token of a wanted
 * type. The peeking helpers never move the cursor. They recognise declaration ends and a trailing
 * '!' plus identifier marker, with at most one whitespace token between the two parts.
 */
using System;
using System.Collections.Generic;
using GalnoRas.HtmlCss.Css.Parsing;

internal sealed class CssTokenStream : SequenceCursor<ComponentValueItem>, IHasTarget
{
    public CssTokenStream(RangeChain source)
        : base(source.GetSegments(), null, null)
    {
    }

    public CssTokenStream(List<ComponentValueItem> source)
        : base(source, null, null)
    {
    }

    public StringSlice GetTarget()
    {
        // Spans from the first item's start to the last item's end within the first item's source,
        // so the stream needs at least one item.
        var start = GetItems()[0].GetTarget();
        var end = GetItems()[GetItems().Count - 1].GetTarget();
        return StringSlice.CreateBetween(start.GetSource(), start.GetStart(), end.GetEnd());
    }

    internal ComponentValueItem PeekNext()
    {
        // Returns the end sentinel, not null, when nothing is left.
        if (IsAtEnd())
            return GetEndSentinel();
        return PeekRelative(1);
    }

    /// <summary>
    /// Tokens before the match are consumed whatever consume says; false rewinds over the matched
    /// token only, leaving the cursor just before it. Reaching the end returns false with every
    /// remaining token read.
    /// </summary>
    public Boolean ConsumeIf(CssTokenType type, Boolean consume)
    {
        while (!IsAtEnd())
        {
            var token = Read();

            if (token.GetValueType() == ComponentValueType.PreservedToken && token.GetPreservedToken().GetTokenType() == type)
            {
                if (!consume)
                    Rewind(1);
                return true;
            }
        }

        return false;
    }

    public CssTokenType ConsumeAnyOf(Boolean consume, CssTokenType[] expectedTypes)
    {
        // An empty list is rejected up front, because no token could ever match it.
        if (EnumerableExtensions.IsEmptySequence<CssTokenType>(expectedTypes))
            throw new ArgumentException(StringTable.Lookup(678573173), StringTable.Lookup(678562742));

        while (!IsAtEnd())
        {
            var token = Read();

            if (token.GetValueType() == ComponentValueType.PreservedToken)
            {
                var tokenType = token.GetPreservedToken().GetTokenType();
                foreach (var expected in expectedTypes)
                {
                    if (expected == tokenType)
                    {
                        if (!consume)
                            Rewind(1);
                        return expected;
                    }
                }
            }
        }

        // EofToken doubles as the not-found result once the scan reaches the end.
        return CssTokenType.EofToken;
    }

    internal byte ConsumeWhitespace()
    {
        // A byte, so a run of more than 255 whitespace tokens wraps around in the default
        // unchecked context.
        byte sum = 0;
        while (!IsAtEnd())
        {
            var item = Read();

            // The end sentinel stops the count even when IsAtEnd has not yet turned true.
            if (ReferenceEquals(item, GetEndSentinel()))
                break;

            if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
            {
                ++sum;
                continue;
            }

            // The first non-whitespace item is put back, so the caller reads it next.
            Rewind(1);
            break;
        }

        return sum;
    }

    internal bool OnlyWhitespaceRemains()
    {
        if (IsAtEnd())
            return true;

        // Scans from GetNextIndex to the end without moving the cursor. Any value that is not a
        // preserved token, or any token that is not whitespace, returns false.
        for (var i = GetNextIndex(); i < GetItems().Count; i++)
        {
            var item = GetItems()[i];

            if (item.GetValueType() != ComponentValueType.PreservedToken)
                return false;

            if (item.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken)
                return false;
        }

        return true;
    }

    internal bool IsAtDeclarationEnd()
    {
        var next = PeekRelative(1);
        // A null look-ahead means nothing is left, which counts as a declaration end just like a
        // semicolon.
        return next == null || next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken;
    }

    internal bool IsAtStopper()
    {
        return PeekStopper() != Stopper.None;
    }

    #region Helpers

    /// <summary>
    /// Classifies the next item without consuming it: end of input, a semicolon, or '!' followed by
    /// the important identifier, either directly or after one whitespace token. For example, '!',
    /// whitespace, then an identifier matching the table entry gives Important, while '!' followed
    /// by a number gives None.
    /// </summary>
    internal Stopper PeekStopper()
    {
        var token = PeekRelative(1);

        if (token == null)
            return Stopper.Eof;

        if (token.GetValueType() == ComponentValueType.PreservedToken && token.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
            return Stopper.Semicolon;

        if (token.GetValueType() != ComponentValueType.PreservedToken)
            return Stopper.None;

        if (token.GetPreservedToken().GetTokenType() != CssTokenType.DelimToken)
            return Stopper.None;

        if (((DelimiterToken)token.GetPreservedToken()).GetCharacter() != '!')
            return Stopper.None;

        var afterToken = PeekRelative(2);
        if (afterToken == null)
            return Stopper.None;

        if (afterToken.GetValueType() != ComponentValueType.PreservedToken)
            return Stopper.None;

        if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
        {
            var item = PeekRelative(3);
            if (item == null)
                return Stopper.None;

            if (item.GetValueType() != ComponentValueType.PreservedToken)
                return Stopper.None;

            if (item.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
                return Stopper.None;

            var keyword = ((IdentifierNode)item.GetPreservedToken()).GetName();
            // The ordinal comparison means the identifier must match the table entry's case
            // exactly.
            if (String.Equals(StringTable.Lookup(678511640), keyword, StringComparison.Ordinal))
                return Stopper.Important;

            return Stopper.None;
        }

        if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken)
        {
            var name = ((IdentifierNode)afterToken.GetPreservedToken()).GetName();
            if (String.Equals(StringTable.Lookup(678511640), name, StringComparison.Ordinal))
                return Stopper.Important;

            return Stopper.None;
        }
        return Stopper.None;
    }

    /// <summary>
    /// Uses the same '!' plus optional whitespace plus identifier match as PeekStopper, then looks
    /// at what follows it. Nothing left gives ImportantAtEnd, and a semicolon, optionally after one
    /// whitespace token, gives ImportantBeforeSemicolon. Anything else gives
    /// ImportantFollowedByValue.
    /// </summary>
    internal ImportantState ClassifyImportant()
    {
        var token = PeekRelative(1);

        if (token == null || token.GetValueType() != ComponentValueType.PreservedToken || token.GetPreservedToken().GetTokenType() != CssTokenType.DelimToken || ((DelimiterToken)token.GetPreservedToken()).GetCharacter() != '!')
            return ImportantState.NotImportant;

        var after_token1 = PeekRelative(2);
        if (after_token1 == null || after_token1.GetValueType() != ComponentValueType.PreservedToken)
            return ImportantState.NotImportant;

        if (after_token1.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
        {
            var after_token2 = PeekRelative(3);
            if (after_token2 == null || after_token2.GetValueType() != ComponentValueType.PreservedToken || after_token2.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken || String.Equals(StringTable.Lookup(678511640), ((IdentifierNode)after_token2.GetPreservedToken()).GetName(), StringComparison.Ordinal) == false)
                return ImportantState.NotImportant;

            // The offsets here are one higher than in the branch below, because of the whitespace
            // between '!' and the identifier. For example, '!', whitespace, identifier,
            // whitespace, semicolon reaches offset 5 and returns ImportantBeforeSemicolon.
            var afterToken = PeekRelative(4);
            if (afterToken == null)
                return ImportantState.ImportantAtEnd;

            if (afterToken.GetValueType() == ComponentValueType.PreservedToken)
            {
                if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    return ImportantState.ImportantBeforeSemicolon;

                if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
                {
                    var afterToken2 = PeekRelative(5);
                    if (afterToken2 == null)
                        return ImportantState.ImportantAtEnd;

                    if (afterToken2.GetValueType() == ComponentValueType.PreservedToken && afterToken2.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                        return ImportantState.ImportantBeforeSemicolon;

                    return ImportantState.ImportantFollowedByValue;
                }

                return ImportantState.ImportantFollowedByValue;
            }

            return ImportantState.ImportantFollowedByValue;
        }

        if (after_token1.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken && String.Equals(StringTable.Lookup(678511640), ((IdentifierNode)after_token1.GetPreservedToken()).GetName(), StringComparison.Ordinal))
        {
            var afterToken = PeekRelative(3);
            if (afterToken == null)
                return ImportantState.ImportantAtEnd;

            if (afterToken.GetValueType() == ComponentValueType.PreservedToken)
            {
                if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    return ImportantState.ImportantBeforeSemicolon;

                if (afterToken.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
                {
                    var afterToken2 = PeekRelative(4);
                    if (afterToken2 == null)
                        return ImportantState.ImportantAtEnd;

                    if (afterToken2.GetValueType() == ComponentValueType.PreservedToken && afterToken2.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                        return ImportantState.ImportantBeforeSemicolon;

                    return ImportantState.ImportantFollowedByValue;
                }

                return ImportantState.ImportantFollowedByValue;
            }

            return ImportantState.ImportantFollowedByValue;
        }

        return ImportantState.NotImportant;
    }

    #endregion
}
