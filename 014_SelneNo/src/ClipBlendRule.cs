/*
 * Parses the value of the clip property. A token of type 12 or 35 yields the shared initial or
 * auto value. A token of type 38 is read as four child components, each either auto or whatever
 * the base parser returns, and these are combined into a ColorOperation in top, right, bottom,
 * left order. Any other token raises the base class's unexpected-token error.
 */
using System;

internal sealed class ClipBlendRule : IListItemBase2
{
	public override string DisplayName => StringDecoder.DecodeString(312701559);

	public override CssProperty BlendMode => CssProperty.Clip;

	public override bool AffectsBackground => false;

	public override ValueBase DefaultValue()
	{
		return ValueCatalog.StandardProperties.AutoValue;
	}

	public override ValueBase ParseValue(Context2 token, ParseContext context)
	{
		var tokenType = token.GetTokenType();
		if (tokenType == 12)
		{
			return ValueCatalog.StandardProperties.InitialValue;
		}

		if (tokenType == 35)
		{
			// Auto is recognized by comparing with the auto value's own string, ignoring case with
			// the invariant culture; any other word is rejected.
			if (token.GetStringValue().Equals(ValueCatalog.StandardProperties.AutoValue.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				return ValueCatalog.StandardProperties.AutoValue;
			}

			throw CreateInvalidValueException(token.GetStringValue());
		}

		if (tokenType == 38)
		{
			// The children must alternate between a component and a type-0 separator, with exactly
			// four components. For example, a, sep, b, sep, c, sep, d gives top a, right b, bottom
			// c and left d; a missing separator, a missing component or a fifth token throws the
			// same syntax error.
			token = token.GetFirstChild();
			if (token == null)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			var top = ParseComponent(token, context);
			token = token.GetNext();
			if (token == null || token.GetTokenType() != 0)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			token = token.GetNext();
			if (token == null)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			var right = ParseComponent(token, context);
			token = token.GetNext();
			if (token == null || token.GetTokenType() != 0)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			token = token.GetNext();
			if (token == null)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			var bottom = ParseComponent(token, context);
			token = token.GetNext();
			if (token == null || token.GetTokenType() != 0)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			token = token.GetNext();
			if (token == null)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			var left = ParseComponent(token, context);
			token = token.GetNext();
			if (token != null)
			{
				throw CreateSyntaxException(StringDecoder.DecodeString(312675148));
			}

			return new ColorOperation(top, right, bottom, left);
		}

		throw CreateUnexpectedTokenException(token);
	}

	internal LineStyleBase ParseComponent(Context2 token, ParseContext context)
	{
		if (token.GetTokenType() == 35)
		{
			if (token.GetStringValue().Equals(ValueCatalog.StandardProperties.AutoValue.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				return ValueCatalog.StandardProperties.AutoValue;
			}

			throw CreateInvalidValueException(token.GetStringValue());
		}

		// This calls the base parser directly, so the type-38 handling in this class is not
		// re-entered; a result that is not a LineStyleBase fails the cast.
		return (LineStyleBase)base.ParseValue(token, context);
	}
}
