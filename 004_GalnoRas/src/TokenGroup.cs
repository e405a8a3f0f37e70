/*
 * Models a bracketed group of CSS component values: an opening token, the values parsed after it,
 * and a closing token set once one is found. The constructor and SetClosingToken check token
 * types. Source spans the covered text in the opening token's base string, and ToString rebuilds
 * the text by concatenation.
 */
using ZenbeMex;
using System;
using System.Text;
using System.Collections.Generic;

internal sealed class TokenGroup
    : IContentProvider3
{
    private readonly Token openingToken;

    private readonly List<ComponentValue2> elements;

    private Token closingToken;

    internal TokenGroup(Token a)
    {
        if (a == null)
        {
            throw new ArgumentNullException("openingToken");
        }
        // Preserved and function tokens cannot open a group, and the argument is checked before
        // any field is set.
        if (CssComponentParser.IsPlainToken(a.Type) || a.Type == CssTokenKind.FunctionToken)
        {
            throw new ArgumentOutOfRangeException("openingToken", a, "Opening token cannot be a Preserved or Function token");
        }
        openingToken = a;
        elements = new List<ComponentValue2>();
    }

    internal Token GetOpeningToken()
    {
        return openingToken;
    }

    public List<ComponentValue2> GetElements()
    {
        return elements;
    }

    internal Token GetClosingToken()
    {
        return closingToken;
    }

    internal void SetClosingToken(Token value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        // The type must equal the one GetOpeningTokenType maps the opening type to. A mismatched
        // token is refused, and any earlier closing token is kept.
        if (value.Type != CssComponentParser.GetOpeningTokenType(openingToken.Type))
        {
            throw new ArgumentException($"Specified closing token type '{value.Type}' should mirrored-match the opening token type '{openingToken.Type}', if specified", "value");
        }
        closingToken = value;
    }

    public SubString Source
    {
        get
        {
            // Without a closing token the span ends at the last element, so at least one element
            // must exist, or indexing an empty list throws.
            if (GetClosingToken() == null)
            {
                return SubString.CreateBetween(GetOpeningToken().Source.BaseString(), GetOpeningToken().Source.StartIndexOf(), elements[elements.Count - 1].Source.EndIndex());
            }
            return SubString.CreateBetween(GetOpeningToken().Source.BaseString(), GetOpeningToken().Source.StartIndexOf(), GetClosingToken().Source.EndIndex());
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = StringBuilderPool.Acquire();
        stringBuilder.Append(openingToken.Text);
        foreach (ComponentValue2 item in elements)
        {
            stringBuilder.Append(item.ToString());
        }
        if (closingToken != null)
        {
            stringBuilder.Append(closingToken.Text);
        }
        return StringBuilderPool.Release(stringBuilder);
    }
}
