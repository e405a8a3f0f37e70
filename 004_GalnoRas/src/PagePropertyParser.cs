/*
 * Parses the value of a 'page' CSS declaration into a keyword value, or returns null after
 * reporting an error through the reporter's bdbv. Leading whitespace is skipped and one component
 * value is read, which must be an identifier: auto, inherit, initial and unset map to their own
 * values, and any other identifier that passes ValidateCustomIdent becomes a custom value.
 * CompleteValue then skips trailing whitespace and accepts the value only at the end of input,
 * before a semicolon, or before a rule-disabling comment token.
 */
using System;

internal static class PagePropertyParser
{
    internal static CssKeywordValue? ParsePageValue(CssValueParser3 sequence, ErrorReporter3 helper)
    {
        // The whitespace count is used only in the message for an empty value.
        int whitespaceCount = sequence.CountWhitespace();
        CssKeywordValue? result;
        if (sequence.IsAtEnd())
        {
            helper.bdbv(new ErrorDetails(sequence.Source(), "Value of 'page' CSS declaration is truncated and completely empty"));
            result = null;
        }
        else
        {
            ComponentValue2 value = sequence.Next();
            if (value.qzx() == ComponentValue2.ContentType2.PreservedToken)
            {
                // A semicolon right after the whitespace means the value is empty; rewinding one
                // step leaves the semicolon unconsumed in the sequence.
                if (value.qzu().ValueKind() == CssTokenKind.SemicolonToken)
                {
                    sequence.Rewind(1);
                    helper.bdbv(new ErrorDetails(value.Source(), string.Format("Value of 'page' CSS declaration is completely empty and contains '{0}' whitespace(s) before trailing semicolon", whitespaceCount)));
                    result = null;
                }
                else
                {
                    if (value.qzu().ValueKind() == CssTokenKind.IdentToken)
                    {
                        string ident = ((IdentifierToken)value.qzu()).GetLabel();
                        // Keywords are compared ordinally ignoring case, so "AUTO" is the same
                        // keyword as "auto".
                        if (string.Equals("auto", ident, StringComparison.OrdinalIgnoreCase))
                        {
                            return CompleteValue(sequence, helper, CssKeywordValue.Auto);
                        }
                        if (string.Equals("inherit", ident, StringComparison.OrdinalIgnoreCase))
                        {
                            return CompleteValue(sequence, helper, CssKeywordValue.Inherit);
                        }
                        if (string.Equals("initial", ident, StringComparison.OrdinalIgnoreCase))
                        {
                            return CompleteValue(sequence, helper, CssKeywordValue.blze);
                        }
                        if (string.Equals("unset", ident, StringComparison.OrdinalIgnoreCase))
                        {
                            return CompleteValue(sequence, helper, CssKeywordValue.Unset);
                        }
                        // Any identifier other than the four keywords must pass
                        // ValidateCustomIdent; when that returns an error, the error is reported
                        // as given and null is returned.
                        ErrorDetails error = CssIdentifiers2.ValidateCustomIdent(ident);
                        if (error != null)
                        {
                            helper.bdbv(error);
                            return default(CssKeywordValue?);
                        }
                        return CompleteValue(sequence, helper, CssKeywordValue.FromIdent(ident));
                    }
                    // Every other preserved token kind is rejected, with its kind and text placed
                    // in the message.
                    helper.bdbv(new ErrorDetails(value.Source(), string.Format("First component value of a 'page' CSS declaration is a preserved token with type '{0}' and value '{1}', while only IdentToken is allowed", value.qzu().ValueKind(), value.qzu())));
                    result = null;
                }
            }
            else
            {
                // Component values that are not preserved tokens are rejected here, with their
                // content type and text in the message.
                helper.bdbv(new ErrorDetails(value.Source(), string.Format("Only preserved token is allowed as a value of a 'page' CSS declaration, while actually it is an entity with type '{0}' and value '{1}'", value.qzx(), value)));
                result = null;
            }
        }
        return result;
    }

    private static CssKeywordValue? CompleteValue(CssValueParser3 sequence, ErrorReporter3 helper, CssKeywordValue target)
    {
        // Whitespace after the keyword is skipped before checking what follows, so "auto ;" is
        // accepted while "auto bold" is reported as an error.
        sequence.CountWhitespace();
        CssKeywordValue? result;
        if (sequence.IsAtEnd())
        {
            result = new CssKeywordValue?(target);
        }
        else if ((!sequence.IsAtEnd() && sequence.PeekToken().qzx() == ComponentValue2.ContentType2.PreservedToken && sequence.PeekToken().qzu().ValueKind() == CssTokenKind.SemicolonToken) || (!sequence.IsAtEnd() && sequence.PeekToken().qzx() == ComponentValue2.ContentType2.CustomComment && sequence.PeekToken().rayk().rsk().buvo() == CustomCommentToken.RuleDisablingCommentByDevtools))
        {
            result = new CssKeywordValue?(target);
        }
        else
        {
            // Anything else after a valid keyword makes the whole value fail, even though the
            // keyword itself was recognised.
            helper.bdbv(new ErrorDetails(sequence.PeekToken().Source(), string.Format("There is a valid value of a 'page' CSS declaration ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'", target.__n8b160fd812a032edac2bc60a(), sequence.PeekToken().qzx(), sequence.PeekToken())));
            result = null;
        }
        return result;
    }
}
