/*
 * Models a CSS at-rule as its at-keyword token, a list of component values and an optional
 * curly-brace block, and reports the source text the rule covers. Values are added through the
 * list that Sections exposes and the block through SetBlock, and GetSourceSpan reads whichever of
 * these parts are present.
 */
using System.Collections.Generic;

internal sealed class CssAtRule : 
    ISectionsHolder
{
    private readonly EscapedIdentifierToken atKeywordToken;

    private  SimpleBlock2  block;
    private readonly List<ComponentValue> values = new List<ComponentValue>();

    public CssAtRule(EscapedIdentifierToken atKeywordToken)
    {
        if (atKeywordToken == null)
        {
            throw new System.ArgumentNullException(nameof(atKeywordToken));
        }

        this.atKeywordToken = atKeywordToken;
    }

    public EscapedIdentifierToken GetAtKeywordToken()
    {
        return this.atKeywordToken;
    }

    public List<ComponentValue> Sections
    {
        get
        {
            return this.values;
        }
    }

    public SimpleBlock2 Header
    {
        get
        {
            return this.block;
        }
    }

    public void SetBlock(SimpleBlock2 value)
    {
        // Null clears the block. A non-null block must start with an opening curly bracket;
        // otherwise ArgumentException is thrown and the old block is kept.
        if (value != null && value.GetStartingToken().Shape != CssTokenType.OpeningCurlyBracketToken)
        {
            throw new System.ArgumentException("Invalid SimpleBlock");
        }

        this.block = value;
    }

    public SubstringView GetSourceSpan()
    {
        // The span always starts at the keyword. It ends at the block if one is set, else at the
        // last value, else at the keyword itself; for example, a keyword at 0–6 with values ending
        // at 14 and no block gives 0 to 14.
        int end = 0;

        if (this.block != null)
        {
            end = this.block.Range.GetEndIndex();
        }
        else if (!CollectionExtensions.IsNullOrEmpty(this.values))
        {
            end = this.values[this.values.Count - 1].Range.GetEndIndex();
        }
        else
        {
            end = this.atKeywordToken.Range.GetEndIndex();
        }

        return SubstringView.CreateBetween(this.atKeywordToken.Range.GetBaseString(), this.atKeywordToken.Range.GetStartIndex(), end);
    }
}
