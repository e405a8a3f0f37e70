/*
 * Parses the selector list of a CSS @page rule into a PageRule.PageSelectorList.
 * ParsePageSelectors reads comma-separated selectors. Each selector is either a page-type
 * identifier, optionally followed by pseudo-classes, or pseudo-classes alone. ParsePseudoClasses
 * reads up to four ":name" pairs and uses ParsePseudoClass for each name. A syntax problem adds a
 * ParseError to errors and makes the whole list null, while states the code treats as impossible
 * throw.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class PageSelectorParser2
{
    internal static PageRule.PageSelectorList ParsePageSelectors(CssTokenReader input, ItemCollection3 errors)
    {
        if (input == null)
        {
            throw new ArgumentNullException("input");
        }

        if (errors == null)
        {
            throw new ArgumentNullException("errors");
        }

        input.ConsumeWhitespace();
        // An input that is empty or all whitespace returns null without recording any error.
        if (input.azub())
        {
            return null;
        }

        var topLevelSelectorItem = new PageRule.PageSelectorList();
        // Each pass reads the first component value of one selector and branches on its token
        // type: Ident, Colon, or anything else.
        while (!input.azub())
        {
            var itemValue = input.azuf();
            if (itemValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new ParseError(itemValue.Range(),
                    string.Format(
                        "Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual first Component Value is a '{0}' with value '{1}'",
                        itemValue.ReadContentType().ToString(), itemValue)));
                return null;
            }

            if (itemValue.GetPreservedToken().Shape() == CssTokenType.IdentToken)
            {
                var valueString = ((IdentifierToken2)itemValue.GetPreservedToken()).GetName();
                // A non-null result from ValidateClassName counts as failure, so the identifier is
                // rejected.
                if (CssIdentifiers.ValidateClassName(valueString, false) != null)
                {
                    errors.Add(new ParseError(itemValue.Range(),
                        string.Format(
                            "String value '{0}' of first Ident token doesn't meet the CSS class-name requirements",
                            valueString)));
                    return null;
                }

                // The comparison is ordinal and case-sensitive, so only the exact lowercase "auto"
                // is rejected here.
                if (string.Equals("auto", valueString, StringComparison.Ordinal))
                {
                    errors.Add(new ParseError(itemValue.Range(),
                        "String value of first Ident token cannot be 'auto'"));
                    return null;
                }

                var componentValuePageTypeSelector = new PageRule.PageSelector(valueString);
                input.ConsumeWhitespace();
                // A lone identifier at the end of input becomes a complete selector with no
                // pseudo-classes.
                if (input.azub())
                {
                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    break;
                }

                var propertyToken = input.azuf();
                if (propertyToken.ReadContentType() != ComponentValueType.PreservedToken)
                {
                    errors.Add(new ParseError(propertyToken.Range(),
                        string.Format(
                            "Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value, that follows a valid page type selector '{0}', must be a Preserved colon token, but actually is '{1}' with value '{2}'",
                            valueString, propertyToken.ReadContentType().ToString(), propertyToken)));
                    return null;
                }

                // Whitespace has already been consumed, so "name , next" also reaches this branch.
                // A comma followed by nothing is an error rather than an empty selector.
                if (propertyToken.GetPreservedToken().Shape() == CssTokenType.CommaToken)
                {
                    input.ConsumeWhitespace();
                    if (input.azub())
                    {
                        errors.Add(new ParseError(propertyToken.Range(),
                            "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }

                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    continue;
                }

                // After an identifier, only end of input, a comma, or a colon may follow. For
                // example, "toc x" fails here.
                if (propertyToken.GetPreservedToken().Shape() != CssTokenType.ColonToken)
                {
                    errors.Add(new ParseError(propertyToken.Range(),
                        string.Format(
                            "Preserved token in the selectors list for the @page at-rule, that follows a valid page type selector '{0}', must be a colon token, while actually is a '{1}' token with value '{2}'",
                            valueString, propertyToken.GetPreservedToken().Shape().ToString(), propertyToken.GetPreservedToken())));
                    return null;
                }

                // ParsePseudoClasses throws unless azuh() still yields the colon just read.
                var pseudoClasses = ParsePseudoClasses(input, errors);
                // An empty list also fails the whole prelude. The errors for the other failures
                // were already recorded by ParsePseudoClasses.
                if (pseudoClasses == null || pseudoClasses.Count == 0)
                {
                    return null;
                }

                for (var j = 0; j < pseudoClasses.Count; j++)
                {
                    // The pseudo-classes are passed to bxjv in the order they appeared.
                    componentValuePageTypeSelector.bxjv(pseudoClasses[j]);
                }

                if (input.azub())
                {
                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    break;
                }

                // ParsePseudoClasses only returns a list when it stops at end of input or a comma,
                // so reaching the throw below means the two methods disagree.
                if (input.NextToken().IsCommaToken())
                {
                    var commaToken = input.azuf();
                    input.ConsumeWhitespace();
                    if (input.azub())
                    {
                        errors.Add(new ParseError(commaToken.Range(),
                            "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }

                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    continue;
                }

                throw new InvalidOperationException(
                    string.Format(
                        "Internal error — Unexpected Component value '{0}' with value '{1}', while only EOF or Comma token are expecting. Current page selector is '{2}'",
                        input.NextToken().ReadContentType().ToString(), input.NextToken(), componentValuePageTypeSelector));
            }

            if (itemValue.GetPreservedToken().Shape() == CssTokenType.ColonToken)
            {
                var pseudoClasses = ParsePseudoClasses(input, errors);
                if (pseudoClasses == null || pseudoClasses.Count == 0)
                {
                    return null;
                }

                // A selector without a page type takes its first pseudo-class through the
                // constructor and the rest through bxjv. For example, ":first:left" builds
                // PageSelector(first) and then adds left.
                var componentValuePageTypeSelector = new PageRule.PageSelector(pseudoClasses[0]);
                for (var j = 1; j < pseudoClasses.Count; j++)
                {
                    componentValuePageTypeSelector.bxjv(pseudoClasses[j]);
                }

                if (input.azub())
                {
                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    break;
                }

                if (input.NextToken().IsCommaToken())
                {
                    var commaToken = input.azuf();
                    input.ConsumeWhitespace();
                    if (input.azub())
                    {
                        errors.Add(new ParseError(commaToken.Range(),
                            "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }

                    topLevelSelectorItem.bxji(componentValuePageTypeSelector);
                    continue;
                }

                throw new InvalidOperationException(
                    string.Format(
                        "Internal error — Unexpected Component value '{0}' with value '{1}', while only EOF or Comma token are expecting. Current page selector is '{2}'",
                        input.NextToken().ReadContentType().ToString(), input.NextToken(), componentValuePageTypeSelector));
            }

            // Preserved tokens other than Ident and Colon, such as a number or a string, fail the
            // prelude.
            errors.Add(new ParseError(itemValue.Range(),
                string.Format(
                    "Only Preserved tokens of Colon and Ident types are allowed in the selectors list for the @page at-rule, while actual first token is a '{0}' with value '{1}'",
                    itemValue.GetPreservedToken().Shape().ToString(), itemValue.GetPreservedToken())));
            return null;
        }

        // Reached only through a break once end of input follows a complete selector.
        return topLevelSelectorItem;
    }

    private static List<PageRule.PagePseudoClass> ParsePseudoClasses(CssTokenReader input, ItemCollection3 errors)
    {
        // This method must be entered with the colon as azuh(); a violation is an internal error,
        // not a parse error.
        if (input.azuh().ReadContentType() != ComponentValueType.PreservedToken || input.azuh().GetPreservedToken().Shape() != CssTokenType.ColonToken)
        {
            throw new ArgumentException("Internal error — Current Component value must be a Colon token");
        }

        input.azuj(1);
        var list = new List<PageRule.PagePseudoClass>(4);
        // At most four pseudo-classes are read. The loop counter i is reported as the position in
        // error messages.
        for (var i = 1; i <= 4; i++)
        {
            if (input.azub())
            {
                // End of input ends the sequence successfully with whatever was gathered.
                return list;
            }

            var itemValue = input.azuf();
            if (itemValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new ParseError(itemValue.Range(),
                    string.Format(
                        "Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value must be a Preserved colon token, but actually is '{0}' with value '{1}' on position {2}",
                        itemValue.ReadContentType().ToString(), itemValue, i)));
                return null;
            }

            if (itemValue.GetPreservedToken().Shape() != CssTokenType.ColonToken)
            {
                // A comma ends this selector's pseudo-classes. The caller then handles the comma
                // and the next selector.
                if (itemValue.GetPreservedToken().Shape() == CssTokenType.CommaToken)
                {
                    input.azuj(1);
                    return list;
                }

                // Whitespace is allowed only as trailing space before end of input or a comma. So
                // ":left ," is accepted while ":left :right" is rejected.
                if (itemValue.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
                {
                    errors.Add(new ParseError(itemValue.Range(),
                        string.Format(
                            "Preserved token in the selectors list for the @page at-rule must be a colon token, while actually is a '{0}' token with value '{1}' on position {2}",
                            itemValue.GetPreservedToken().Shape().ToString(), itemValue.GetPreservedToken(), i)));
                    return null;
                }

                input.azuj(1);
                // A whitespace token that ConsumeWhitespace then counts as zero is treated as
                // broken internal logic.
                if (input.ConsumeWhitespace() < 1)
                {
                    throw new InvalidOperationException(
                        "Internal error — Failed logic in pseudo-class sequence consuming mechanism");
                }

                if (input.azub() || input.NextToken().IsCommaToken())
                {
                    return list;
                }

                errors.Add(new ParseError(input.azuh().Range(),
                    string.Format(
                        "Whitespace in the selectors list for the @page at-rule must be followed by EOF or comma token, while actually is followed by '{0}' with value '{1}' on position {2}",
                        input.NextToken().ReadContentType().ToString(), input.NextToken(), i)));
                return null;
            }

            var componentValuePageTypePseudoClass = ParsePseudoClass(input, errors);
            // ParsePseudoClass has already recorded its own specific error, so a bad name leaves
            // two errors in the collection.
            if (!componentValuePageTypePseudoClass.HasValue)
            {
                errors.Add(new ParseError(input.azuh().Range(),
                    string.Format(
                        "If colon token is followed by invalid pseudo-class name (position {0}), the whole prelude is failed",
                        i)));
                return null;
            }

            // Duplicates are rejected. For example, ":left:left" fails at position 2.
            if (list.Contains(componentValuePageTypePseudoClass.Value))
            {
                errors.Add(new ParseError(input.azuh().Range(),
                    string.Format("Pseudo-class '{0}' is duplicated on position {1}",
                        componentValuePageTypePseudoClass.Value.bxit(), i)));
                return null;
            }

            list.Add(componentValuePageTypePseudoClass.Value);
        }

        // After four pseudo-classes, only optional whitespace and then end of input or a comma may
        // follow. A fifth ":name" fails here.
        input.ConsumeWhitespace();
        if (!input.azub() && !input.NextToken().IsCommaToken())
        {
            errors.Add(new ParseError(input.azuh().Range(),
                string.Format(
                    "4 valid page pseudo-classes were consumed, but they are followed not by EOF or comma token, but by '{0}' with value '{1}'",
                    input.NextToken().ReadContentType().ToString(), input.NextToken())));
            return null;
        }

        return list;
    }

    private static PageRule.PagePseudoClass? ParsePseudoClass(CssTokenReader input, ItemCollection3 errors)
    {
        // A colon at the very end has no name after it.
        if (input.azub())
        {
            errors.Add(new ParseError(input.azuh().Range(),
                "There is no Component values after Colon token"));
            return null;
        }

        var itemValue = input.azuf();
        if (itemValue.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(itemValue.Range(),
                string.Format(
                    "Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value, that follows colon token and is expected to be a pseudo-class name, is a '{0}' with value '{1}'",
                    itemValue.ReadContentType().ToString(), itemValue)));
            return null;
        }

        // The name must be an Ident token. For example, a colon followed by a number fails here.
        if (itemValue.GetPreservedToken().Shape() != CssTokenType.IdentToken)
        {
            errors.Add(new ParseError(itemValue.Range(),
                string.Format(
                    "Preserved token in the selectors list for the @page at-rule, that follows a colon token and should contain a pseudo-class name, must be an Ident token, while actually is a '{0}' token with value '{1}'",
                    itemValue.GetPreservedToken().Shape().ToString(), itemValue.GetPreservedToken())));
            return null;
        }

        var valueString = ((IdentifierToken2)itemValue.GetPreservedToken()).GetName();
        var componentValuePageTypePseudoClass = PageRule.PagePseudoClass.bxit(valueString);
        // PagePseudoClass.bxit returns no value for a name it does not accept, and that case is
        // reported here.
        if (!componentValuePageTypePseudoClass.HasValue)
        {
            errors.Add(new ParseError(itemValue.Range(),
                string.Format(
                    "Ident token in the selectors list for the @page at-rule, that follows a colon token, contains invalid pseudo-class name '{0}'",
                    valueString)));
            return null;
        }

        return componentValuePageTypePseudoClass.Value;
    }
}
