/*
 * Moves a cursor through the style tokens of a value. MatchToken scans ahead for a token type,
 * SkipWhitespace and CountSpaces step over leading whitespace or indentation, and GetTarget
 * reports the source span the tokens cover.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Cursor over the style tokens of a value.
/// </summary>
internal sealed class ValueTokenList : SequenceCursor<IStyleToken>, IHasTarget
{
    #region Constructors and Destructors

    public ValueTokenList(List<IStyleToken> tokens)
        : base(tokens, null, default(EndOfInputToken))
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Needs at least one token, since it indexes the first item. The span runs in the first
    /// token's source, from that token's start to the last token's end.
    /// </summary>
    public StringSlice GetTarget()
    {
        return StringSlice.CreateBetween(
            this.GetItems()[0].GetTarget().GetSource(),
            this.GetItems()[0].GetTarget().GetStart(),
            this.GetItems()[this.GetItems().Count - 1].GetTarget().GetEnd());
    }

    public Boolean MatchToken(CssTokenType tokenType, Boolean consume)
    {
        // Tokens before a match are consumed even when consume is false; only the matching token
        // itself is stepped back over. With no match, the cursor is left at the end and false is
        // returned.
        while (!this.IsAtEnd())
        {
            if (this.Read().__ne21344cafc12eb069cfbe3db() == tokenType)
            {
                if (!consume)
                {
                    this.Rewind(1);
                }

                return true;
            }
        }

        return false;
    }

    public Boolean SkipWhitespace()
    {
        if (this.IsAtEnd())
        {
            return false;
        }

        if (this.Read().__ne21344cafc12eb069cfbe3db() == CssTokenType.WhitespaceToken)
        {
            return true;
        }

        this.Rewind(1);
        return false;
    }

    public Byte CountSpaces()
    {
        if (this.IsAtEnd())
        {
            return 0;
        }

        // Counts consecutive IndentationToken items. A token of any other kind is stepped back
        // over so it stays next, while an EndOfInputToken is left consumed.
        Byte spaces = 0;
        while (!this.IsAtEnd())
        {
            IStyleToken token = this.Read();
            if (token is EndOfInputToken)
            {
                break;
            }

            if (token is IndentationToken)
            {
                spaces++;
            }
            else
            {
                this.Rewind(1);
                break;
            }
        }

        return spaces;
    }

    #endregion
}
