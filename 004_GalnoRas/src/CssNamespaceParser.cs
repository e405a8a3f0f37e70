/*
 * Checks the prelude of a @namespace at-rule and builds a NamespaceRule from it, or logs one error
 * and returns null. After leading whitespace, the prelude must hold either a single url or string
 * token, or a custom-ident prefix followed by whitespace and then a url or string token. Every
 * successful branch ends in FinishParse, which rejects the rule if anything other than whitespace
 * follows. The at-rule must also have no declaration block.
 */
using System;

internal static class CssNamespaceParser
{
    /// <summary>
    /// A null input throws. Every other invalid input logs through logger and returns null, so
    /// callers must check the result.
    /// </summary>
    internal static NamespaceRule Parse(AtKeywordRule input, ErrorReporter3 logger)
    {
        if (input == null)
            throw new ArgumentNullException("input");

        // The @namespace rule is statement-only, so the presence of any block is enough to reject
        // it.
        if (input.Provider() != null)
        {
            logger.Log(new ErrorDetails(input.Provider().Source(), string.Format("Declaration block of @namespace at-rule should be absent (null), while actually is '{0}'", input.Provider().ToString())));
            return null;
        }

        // An empty or null prelude is rejected before a walker is created over its items.
        if (SequenceUtilities.IsNullOrEmpty<ComponentValue2>(input.Items()))
        {
            logger.Log(new ErrorDetails(input.GetSourceSpan(), "Prelude of @namespace at-rule cannot be null or empty, while it actually is"));
            return null;
        }

        var walker = new CssValueParser3(input.Items());
        walker.CountWhitespace();

        // A null result means only whitespace was left after the skip above.
        var preservedNamespace = walker.Next();

        if (preservedNamespace == null)
        {
            logger.Log(new ErrorDetails(walker.Source(), "Prelude of @namespace at-rule contains only whitespace(s)"));
            return null;
        }

        // Blocks and functions are rejected here, so only plain tokens reach the kind checks
        // below.
        if (preservedNamespace.GetContentType() != ContentType2.PreservedToken)
        {
            logger.Log(new ErrorDetails(preservedNamespace.Source(), string.Format("Only Preserved tokens are allowed in the prelude of the @namespace at-rule, while actual first Component Value is a '{0}' with value '{1}'", preservedNamespace.GetContentType().ToString(), preservedNamespace.ToString())));
            return null;
        }

        // For example, `@namespace url(x);` yields a rule with url x and no prefix.
        if (preservedNamespace.GetToken().ValueKind() == CssTokenKind.UrlToken)
        {
            var urlValue = ((CssUrlToken)preservedNamespace.GetToken()).GetLabel();
            if (TextDirectionAlt.IsEmptyOrWhiteSpace(urlValue))
            {
                logger.Log(new ErrorDetails(preservedNamespace.Source(), "First preserved Url token cannot contain an empty or whitespaced url"));
                return null;
            }

            var result = new NamespaceRule(urlValue);
            return FinishParse(walker, logger, result);
        }

        // The quoted-string form, such as `@namespace "x";`, is treated exactly like the url form.
        if (preservedNamespace.GetToken().ValueKind() == CssTokenKind.StringToken)
        {
            var stringValue = ((QuotedString)preservedNamespace.GetToken()).GetLabel();
            if (TextDirectionAlt.IsEmptyOrWhiteSpace(stringValue))
            {
                logger.Log(new ErrorDetails(preservedNamespace.Source(), "First preserved String token cannot contain an empty or whitespaced url"));
                return null;
            }

            var result = new NamespaceRule(stringValue);
            return FinishParse(walker, logger, result);
        }

        // An ident in first place is taken as the prefix. ValidateCustomIdent returns null when
        // the ident is valid, and otherwise an object whose Message goes into the log.
        if (preservedNamespace.GetToken().ValueKind() == CssTokenKind.IdentToken)
        {
            var prefix = ((IdentifierToken)preservedNamespace.GetToken()).GetLabel();
            var prefixValidationResult = CssIdentifiers2.ValidateCustomIdent(prefix);

            if (prefixValidationResult != null)
            {
                logger.Log(new ErrorDetails(preservedNamespace.Source(), string.Format("First preserved Ident token '{0}' doesn't meet a custom-ident criteria: {1}", prefix, prefixValidationResult.Message())));
                return null;
            }

            // Whitespace between the prefix and the url is skipped. If the prelude ends there, the
            // mandatory url is missing.
            walker.CountWhitespace();

            if (walker.IsAtEnd())
            {
                logger.Log(new ErrorDetails(input.GetSourceSpan(), string.Format("Content of @namespace at-rule is truncated after a valid prefix '{0}', while also should contain a mandatory url in form of string or url token", prefix)));
                return null;
            }

            // This value is non-null here because IsAtEnd was false just above.
            var afterPrefix = walker.Next();

            if (afterPrefix.GetContentType() != ContentType2.PreservedToken)
            {
                logger.Log(new ErrorDetails(afterPrefix.Source(), string.Format("Only Preserved tokens are allowed in the prelude of the @namespace at-rule, while actual second Component Value, which follows a valid prefix '{0}', is a '{1}' with value '{2}'", prefix, afterPrefix.GetContentType().ToString(), afterPrefix.ToString())));
                return null;
            }

            if (afterPrefix.GetToken().ValueKind() == CssTokenKind.UrlToken)
            {
                var urlValue = ((CssUrlToken)afterPrefix.GetToken()).GetLabel();
                if (TextDirectionAlt.IsEmptyOrWhiteSpace(urlValue))
                {
                    logger.Log(new ErrorDetails(preservedNamespace.Source(), string.Format("Second preserved Url token, which follows a valid prefix '{0}', cannot contain an empty or whitespaced url", prefix)));
                    return null;
                }

                // For example, `@namespace svg url(x)` gives a rule with url x and prefix svg. The
                // constructor takes the url first and the prefix second.
                var result = new NamespaceRule(urlValue, prefix);
                return FinishParse(walker, logger, result);
            }

            if (afterPrefix.GetToken().ValueKind() == CssTokenKind.StringToken)
            {
                var stringValue = ((QuotedString)afterPrefix.GetToken()).GetLabel();
                if (TextDirectionAlt.IsEmptyOrWhiteSpace(stringValue))
                {
                    logger.Log(new ErrorDetails(preservedNamespace.Source(), string.Format("Second preserved String token, which follows a valid prefix '{0}', cannot contain an empty or whitespaced url", prefix)));
                    return null;
                }

                var result = new NamespaceRule(stringValue, prefix);
                return FinishParse(walker, logger, result);
            }

            // Any other plain token after the prefix, such as a number or another ident, is
            // rejected.
            logger.Log(new ErrorDetails(afterPrefix.Source(), string.Format("Second value in prelude of the @namespace at-rule, which follows a valid prefix '{0}', is a Preserved token of type '{1}' and value '{2}', while it should be either Url or String token", prefix, afterPrefix.GetToken().ValueKind().ToString(), afterPrefix.GetToken().ToString())));
            return null;
        }

        // Reached when the first token is a plain token but is neither a url, a string nor an
        // ident.
        logger.Log(new ErrorDetails(preservedNamespace.Source(), string.Format("First value in prelude of the @namespace at-rule, which must be a prefix ar url, is a Preserved token of type '{0}' and value '{1}', while it should be either Url, String, or Ident token", preservedNamespace.GetToken().ValueKind().ToString(), preservedNamespace.GetToken().ToString())));
        return null;
    }

    /// <summary>
    /// Skips trailing whitespace and accepts the rule only at the end of the prelude. Any leftover
    /// value, such as a second url, discards the already built result. The result is then used only
    /// to render the error message.
    /// </summary>
    private static NamespaceRule FinishParse(CssValueParser3 walker, ErrorReporter3 logger, NamespaceRule result)
    {
        walker.CountWhitespace();

        if (walker.IsAtEnd())
            return result;

        logger.Log(new ErrorDetails(walker.PeekToken().Source(), string.Format("@namespace at-rule has a valid content ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'", result.ToCssString(null), walker.PeekToken().GetContentType().ToString(), walker.PeekToken().ToString())));
        return null;
    }
}
