/*
 * Checks a token against a regular expression. The token's type must equal a fixed string ignoring
 * case and the token must carry a non-empty pattern entry, otherwise the check fails.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class RegexConditionRule : MimeTypeCheckBase
{
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore token, string value)
    {
        if (!StringDecoder.DecodeString(312677130).Equals(token.__nb2a942f6917ed75545128f9b(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!token.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312676971)))
        {
            return false;
        }

        var regexExpression = token.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312676971));
        if (string.IsNullOrEmpty(regexExpression))
            return false;

        // A missing or empty target string counts as a pass, not a failure.
        if (!token.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312690325)))
            return true;

        var regexTargetString = token.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312690325));
        if (string.IsNullOrEmpty(regexTargetString))
            return true;

        // An invalid pattern makes Regex throw, and the catch turns that into false.
        try
        {
            return new Regex(regexExpression).Match(regexTargetString).Success;
        }
        catch
        {
            return false;
        }
    }
}
