/*
 * Wraps a CSS match or delimiter token together with a slice of source text, and maps its token
 * type back to operator text. The constructor accepts only eight kinds: the five attribute-match
 * kinds, column, CDO and CDC. Any other kind is rejected at construction, so GetOperatorText and
 * ToString can rely on one of those eight being stored.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class AttributeMatch : IStyleToken, IHasTarget
{
    private readonly StringSlice _target;

    private readonly CssTokenType _tokenType;

    public AttributeMatch(StringSlice target, CssTokenType type)
    {
        // Rejecting the other kinds here keeps the default branch of GetOperatorText unreachable,
        // because the type field is readonly and set only in this constructor.
        switch (type)
        {
        case CssTokenType.IncludeMatchToken:
        case CssTokenType.DashMatchToken:
        case CssTokenType.PrefixMatchToken:
        case CssTokenType.SuffixMatchToken:
        case CssTokenType.SubstringMatchToken:
        case CssTokenType.ColumnToken:
        case CssTokenType.CdoToken:
        case CssTokenType.CdcToken:
            this._tokenType = type;
            break;
        default:
            throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
        }
        this._target = target;
    }

    public StringSlice GetTarget()
    {
        return this._target;
    }

    public CssTokenType GetTokenType()
    {
        return this._tokenType;
    }

    public string GetOperatorText()
    {
        switch (this._tokenType)
        {
        case CssTokenType.IncludeMatchToken:
            return "~=";
        case CssTokenType.DashMatchToken:
            return "|=";
        case CssTokenType.PrefixMatchToken:
            return "^=";
        case CssTokenType.SuffixMatchToken:
            return "$=";
        case CssTokenType.SubstringMatchToken:
            return "*=";
        case CssTokenType.ColumnToken:
            return "||";
        case CssTokenType.CdoToken:
            return "<!--";
        case CssTokenType.CdcToken:
            return "-->";
        default:
            // Reached only if the stored type lies outside the eight kinds accepted by the
            // constructor.
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Invalid combinator type {0}.", new object[]
            {
                this._tokenType
            }));
        }
    }

    public override string ToString()
    {
        return this.GetOperatorText();
    }
}
