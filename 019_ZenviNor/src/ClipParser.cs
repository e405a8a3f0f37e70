/*
 * Parses the CLIP style property from a token, choosing the result by the token's short value.
 * Code 12 gives Inherit. Code 35 must read as Auto (matched case-insensitively). Code 38 starts a
 * boundary of four values. For a boundary, the values are read from the token's sibling onward
 * along the next-chain as top, right, bottom, left, with a token of short value 0 between each
 * pair. The four values are combined into a CompositeExpression. Any other code, a wrong
 * separator, or a wrong number of values throws. The property is not constant and defaults to
 * Auto.
 */
using System;

internal sealed class ClipParser : PropertyRecordFactory
{
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return "CLIP";
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Clip;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Auto;
    }

    public override CodedValue CreateExpression(IValueAccessor token, StyleResolver resolver)
    {
        switch (token.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.Inherit;
            case 35:
                if (!token.GetDescription().Equals(StyleCatalog.Primitives2.Auto.GetStringValue(), global::System.StringComparison.InvariantCultureIgnoreCase))
                {
                    throw FromString(token.GetDescription());
                }
                return StyleCatalog.Primitives2.Auto;
            case 38:
            {
                // The boundary values start at the sibling of the code-38 token, not at the token
                // itself.
                token = token.GetSibling();
                if (token == null)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                KeyedPropertyBase top = ParseNode(token, resolver);
                token = token.GetNext();
                // Between two values there must be a token whose short value is 0. If it is
                // missing or has another code, the "not enough params" error is thrown.
                if (token == null || token.GetShortValue() != 0)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                token = token.GetNext();
                if (token == null)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                KeyedPropertyBase right = ParseNode(token, resolver);
                token = token.GetNext();
                if (token == null || token.GetShortValue() != 0)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                token = token.GetNext();
                if (token == null)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                KeyedPropertyBase bottom = ParseNode(token, resolver);
                token = token.GetNext();
                if (token == null || token.GetShortValue() != 0)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                token = token.GetNext();
                if (token == null)
                {
                    throw FromTypeName("not enough params for CLIP boundary");
                }
                KeyedPropertyBase left = ParseNode(token, resolver);
                token = token.GetNext();
                // The chain must end right after the fourth value. Any further token throws "too
                // many params".
                if (token != null)
                {
                    throw FromTypeName("too many params for CLIP boundary");
                }
                return new CompositeExpression(top, right, bottom, left);
            }
        }
        throw FromIdentifier(token);
    }

    /// <summary>
    /// Reads one boundary value. Code 35 must spell Auto; any other code is passed to the base
    /// CreateExpression. The cast throws InvalidCastException if the base returns something that is
    /// not a KeyedPropertyBase.
    /// </summary>
    internal KeyedPropertyBase ParseNode(IValueAccessor token, StyleResolver resolver)
    {
        if (token.GetShortValue() != 35)
        {
            return (KeyedPropertyBase)base.CreateExpression(token, resolver);
        }
        if (!token.GetDescription().Equals(StyleCatalog.Primitives2.Auto.GetStringValue(), global::System.StringComparison.InvariantCultureIgnoreCase))
        {
            throw FromString(token.GetDescription());
        }
        return StyleCatalog.Primitives2.Auto;
    }
}
