/*
 * Parses the comma-separated selector list of an @page rule into page selector items. Each item is
 * either a page type ident with optional pseudo-classes, or a run of pseudo-classes alone.
 * ParsePageSelectors walks the component stream and hands each colon to
 * TryConsumePseudoClassSequence. That method reads colon and name pairs by calling
 * TryConsumePseudoClass. Syntax problems are sent to the error reporter and make the whole parse
 * return null. Exceptions are thrown only for null arguments or when the methods' shared cursor
 * contract is broken.
 */
using System;
using System.Collections.Generic;

internal static class PageSelectorParser
{
    #region Public methods

    #region ParsePageSelectors

    /// <summary>
    /// The result is all-or-nothing: one bad selector reports an error and discards every item
    /// parsed so far. For example, "foo:first, :left" yields two items, foo with first and a
    /// pseudo-class-only item with left, while "foo, 1" returns null.
    /// </summary>
    internal static PageSelector.PageSelectorList ParsePageSelectors(CssValueParser3 input, ErrorReporter3 errors)
    {
        if (input == null)
            throw new ArgumentNullException("input");

        if (errors == null)
            throw new ArgumentNullException("errors");

        // Input that is empty or only whitespace returns null rather than an empty list, and no
        // error is reported.
        input.CountWhitespace();

        if (input.IsAtEnd())
            return null;

        var result = new PageSelector.PageSelectorList();

        while (!input.IsAtEnd())
        {
            // we shoud start either from preserved ident, that should consists CSS-class-like identifier, representing page type, or from colong (at least 1)
            ComponentValue2 firstCssSelector = input.Next();

            // Any component that is not a Preserved token ends the parse, whatever position it is
            // in.
            if (firstCssSelector.GetComponentType() != ContentType2.Preserved)
            {
                errors.ReportError(new ErrorDetails(firstCssSelector.Source(), string.Format("Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual first Component Value is a '{0}' with value '{1}'", firstCssSelector.GetComponentType().ToString(), firstCssSelector.ToString())));
                return null;
            }

            if (firstCssSelector.GetPreservedToken().ValueKind() == CssTokenKind.IdentToken)
            {
                // The ident label is the page type. ValidateClassName reports a failure by
                // returning non-null. The "auto" check is ordinal, so only that exact lowercase
                // spelling is refused.
                String pageType = ((IdentifierToken)firstCssSelector.GetPreservedToken()).GetLabel();

                //check for CSS class-name rules
                if (CssIdentifiers2.ValidateClassName(pageType, false) != null)
                {
                    errors.ReportError(new ErrorDetails(firstCssSelector.Source(), string.Format("String value '{0}' of first Ident token doesn't meet the CSS class-name requirements", pageType)));
                    return null;
                }

                if (String.Equals("auto", pageType, StringComparison.Ordinal))
                {
                    errors.ReportError(new ErrorDetails(firstCssSelector.Source(), "String value of first Ident token cannot be 'auto'"));
                    return null;
                }

                var cssSelector = new PageSelector.PageSelectorItem(pageType);
                // Whitespace between the page type and the next colon or comma is skipped, so "foo
                // :first" parses the same as "foo:first".
                input.CountWhitespace(); //skip whitespace after ident
                if (input.IsAtEnd())
                {
                    // single ident selector
                    result.Add(cssSelector);
                    break;
                }

                ComponentValue2 nextCssSelector = input.Next();
                if (nextCssSelector.GetComponentType() != ContentType2.Preserved)
                {
                    errors.ReportError(new ErrorDetails(nextCssSelector.Source(), string.Format("Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value, that follows a valid page type selector '{0}', must be a Preserved colon token, but actually is '{1}' with value '{2}'", pageType, nextCssSelector.GetComponentType().ToString(), nextCssSelector.ToString())));
                    return null;
                }

                // A page type followed by a comma is complete, but the comma must be followed by
                // another selector, so a trailing "foo," is an error.
                if (nextCssSelector.GetPreservedToken().ValueKind() == CssTokenKind.CommaToken)
                {
                    input.CountWhitespace();
                    if (input.IsAtEnd())
                    {
                        errors.ReportError(new ErrorDetails(nextCssSelector.Source(), "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }
                    result.Add(cssSelector);
                    continue;
                }
                
                if (nextCssSelector.GetPreservedToken().ValueKind() != CssTokenKind.ColonToken)
                {
                    errors.ReportError(new ErrorDetails(nextCssSelector.Source(), string.Format("Preserved token in the selectors list for the @page at-rule, that follows a valid page type selector '{0}', must be a colon token, while actually is a '{1}' token with value '{2}'", pageType, nextCssSelector.GetPreservedToken().ValueKind().ToString(), nextCssSelector.GetPreservedToken().ToString())));
                    return null;
                }

                // The colon has just been consumed, which is the precondition the sequence method
                // checks before stepping back onto it. When it returns null, the error has already
                // been reported.
                List<PageSelector.PagePseudoClass> lst = TryConsumePseudoClassSequence(input, errors);
                if (lst == null || lst.Count == 0)
                    return null;

                for (int j = 0; j < lst.Count; j++)
                    cssSelector.AddPseudoClass(lst[j]);

                if (input.IsAtEnd())
                {
                    result.Add(cssSelector);
                    break;
                }

                // A non-null sequence always leaves the cursor at the end or on an unread comma.
                // The else branch below therefore throws only if that contract breaks.
                if (input.PeekToken().IsComma())
                {
                    ComponentValue2 comma = input.Next(); // for comma token
                    input.CountWhitespace();
                    if (input.IsAtEnd())
                    {
                        errors.ReportError(new ErrorDetails(comma.Source(), "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }
                    result.Add(cssSelector);
                    continue;
                }
                else
                {
                    string message = "Internal error — Unexpected Component value '{0}' with value '{1}', while only EOF or Comma token are expecting. Current page selector is '{2}'";
                    throw new InvalidOperationException(String.Format(message, input.PeekToken().GetComponentType().ToString(), input.PeekToken().ToString(), cssSelector.ToString()));
                }
            }
            else if (firstCssSelector.GetPreservedToken().ValueKind() == CssTokenKind.ColonToken)
            {
                // selector starts with a pseudo-class
                List<PageSelector.PagePseudoClass> lst = TryConsumePseudoClassSequence(input, errors);
                if (lst == null || lst.Count == 0)
                    return null;

                // With no page type, the first pseudo-class builds the item and the rest are added
                // in order. For example, ":first:left" gives an item built from first with left
                // added.
                var cssSelector = new PageSelector.PageSelectorItem(lst[0]);
                for (int j = 1; j < lst.Count; j++)
                    cssSelector.AddPseudoClass(lst[j]);

                if (input.IsAtEnd())
                {
                    result.Add(cssSelector);
                    break;
                }

                if (input.PeekToken().IsComma())
                {
                    ComponentValue2 comma = input.Next(); // for comma token
                    input.CountWhitespace();
                    if (input.IsAtEnd())
                    {
                        errors.ReportError(new ErrorDetails(comma.Source(), "Comma token in the selectors list for the @page at-rule must be followed by a page selector"));
                        return null;
                    }
                    result.Add(cssSelector);
                    continue;
                }
                else
                {
                    string message = "Internal error — Unexpected Component value '{0}' with value '{1}', while only EOF or Comma token are expecting. Current page selector is '{2}'";
                    throw new InvalidOperationException(String.Format(message, input.PeekToken().GetComponentType().ToString(), input.PeekToken().ToString(), cssSelector.ToString()));
                }

            }
            else
            {
                // Preserved tokens other than an ident or colon land here. For example, "foo,,bar"
                // reaches this branch on the second comma after foo has been queued.
                errors.ReportError(new ErrorDetails(firstCssSelector.Source(), string.Format("Only Preserved tokens of Colon and Ident types are allowed in the selectors list for the @page at-rule, while actual first token is a '{0}' with value '{1}'", firstCssSelector.GetPreservedToken().ValueKind().ToString(), firstCssSelector.GetPreservedToken().ToString())));
                return null;
            }
        }

        // The loop only ends through a break that follows an Add, because every continue first
        // checks that input remains. So a list returned here always holds at least one item.
        return result;
    }

    #endregion

    #region TryConsumePseudoClassSequence

    /// <summary>
    /// Reads up to four colon and pseudo-class name pairs, with no duplicates allowed. It stops
    /// cleanly at the end of input, before a comma, or after trailing whitespace that is followed
    /// by the end or a comma. On success the comma is left unread and the whitespace is consumed,
    /// which is the state the caller's end-or-comma check relies on.
    /// </summary>
    private static List<PageSelector.PagePseudoClass> TryConsumePseudoClassSequence(CssValueParser3 input, ErrorReporter3 errors)
    {

        // Callers arrive right after reading a colon. Stepping back one token lets every loop
        // iteration, including the first, start by reading its own colon.
        if (input.Previous().GetComponentType() != ContentType2.Preserved || input.Previous().GetPreservedToken().ValueKind() != CssTokenKind.ColonToken)
            throw new ArgumentException("Internal error — Current Component value must be a Colon token");

        // step back to the current colon token
        input.Rewind(1);

        var result = new List<PageSelector.PagePseudoClass>(4);
        // i is the 1-based pair position shown in error messages. Because duplicates are rejected
        // and the loop stops at four, the list never holds more than four entries.
        for (int i = 1; i <= 4; i++)
        {

            // Reaching the end before a colon closes the sequence normally; after ":first", the
            // second iteration returns [first].
            if (input.IsAtEnd())
                return result;

            ComponentValue2 next = input.Next();
            if (next.GetComponentType() != ContentType2.Preserved)
            {
                errors.ReportError(new ErrorDetails(next.Source(), string.Format("Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value must be a Preserved colon token, but actually is '{0}' with value '{1}' on position {2}", next.GetComponentType().ToString(), next.ToString(), i)));
                return null;
            }

            //next one should be colon or EOF or comma
            if (next.GetPreservedToken().ValueKind() != CssTokenKind.ColonToken)
            {
                if (next.GetPreservedToken().ValueKind() == CssTokenKind.CommaToken)
                {
                    // leave the comma for the caller
                    input.Rewind(1);
                    // done, return 1,2 or 3 pseudo-classes
                    return result;
                }
                else if (next.GetPreservedToken().ValueKind() == CssTokenKind.WhitespaceToken)
                {
                    // BEGIN — tolerate whitespace
                    input.Rewind(1);
                    // Stepping back onto the whitespace token and skipping it must move at least
                    // one token. Zero would mean the cursor is not where this branch assumes.
                    if (input.CountWhitespace() < 1)
                        throw new InvalidOperationException("Internal error — Failed logic in pseudo-class sequence consuming mechanism");

                    // Trailing whitespace may only be followed by the end or a comma, so ":first
                    // :left" fails here at position 2.
                    if (input.IsAtEnd() || input.PeekToken().IsComma())
                        // ok, case solved
                        return result;

                    // END — tolerate whitespace
                    errors.ReportError(new ErrorDetails(input.Previous().Source(), string.Format("Whitespace in the selectors list for the @page at-rule must be followed by EOF or comma token, while actually is followed by '{0}' with value '{1}' on position {2}", input.PeekToken().GetComponentType().ToString(), input.PeekToken().ToString(), i)));
                    return null;
                }
                else
                {
                    errors.ReportError(new ErrorDetails(next.Source(), string.Format("Preserved token in the selectors list for the @page at-rule must be a colon token, while actually is a '{0}' token with value '{1}' on position {2}", next.GetPreservedToken().ValueKind().ToString(), next.GetPreservedToken().ToString(), i)));
                    return null;
                }
            }

            //validate page type pseudo-class
            PageSelector.PagePseudoClass? pseudoClass = TryConsumePseudoClass(input, errors);
            // TryConsumePseudoClass has already reported the specific cause, so an invalid name
            // produces two errors: that one and this general one.
            if (pseudoClass == null)
            {
                errors.ReportError(new ErrorDetails(input.Previous().Source(), string.Format("If colon token is followed by invalid pseudo-class name (position {0}), the whole prelude is failed", i)));
                return null;
            }

            //check for duplicated
            if (result.Contains(pseudoClass.Value))
            {
                // For example, ":first:first" is rejected here at position 2.
                errors.ReportError(new ErrorDetails(input.Previous().Source(), string.Format("Pseudo-class '{0}' is duplicated on position {1}", pseudoClass.Value.SerializeDefault(), i)));
                return null;
            }

            result.Add(pseudoClass.Value);

        }

        // After the fourth pair, whitespace is skipped and only the end or a comma may follow, so
        // a fifth ":x" is reported below.
        input.CountWhitespace();

        // 4 pseudo-classes consumed, only EOF or comma may follow
        if (input.IsAtEnd() || input.PeekToken().IsComma())
            return result;

        errors.ReportError(new ErrorDetails(input.Previous().Source(), string.Format("4 valid page pseudo-classes were consumed, but they are followed not by EOF or comma token, but by '{0}' with value '{1}'", input.PeekToken().GetComponentType().ToString(), input.PeekToken().ToString())));
        return null;
    }
    #endregion

    #region TryConsumePseudoClass

    /// <summary>
    /// Reads exactly one component after the colon, and it must be an ident straight away. ":
    /// first" fails because the whitespace token is not an ident. Names that PagePseudoClass.Parse
    /// does not recognise also fail, as Parse returns null for them.
    /// </summary>
    private static PageSelector.PagePseudoClass? TryConsumePseudoClass(CssValueParser3 input, ErrorReporter3 errors)
    {
        // the following value must be ident token with page type identifier
        if (input.IsAtEnd())
        {
            // Nothing follows the colon, so the error points at the colon itself, which is the
            // last consumed component.
            errors.ReportError(new ErrorDetails(input.Previous().Source(), "There is no Component values after Colon token"));
            return null;
        }

        ComponentValue2 next = input.Next();
        if (next.GetComponentType() != ContentType2.Preserved)
        {
            errors.ReportError(new ErrorDetails(next.Source(), string.Format("Only Preserved tokens are allowed in the selectors list for the @page at-rule, while actual Component Value, that follows colon token and is expected to be a pseudo-class name, is a '{0}' with value '{1}'", next.GetComponentType().ToString(), next.ToString())));
            return null;
        }

        if (next.GetPreservedToken().ValueKind() != CssTokenKind.IdentToken)
        {
            errors.ReportError(new ErrorDetails(next.Source(), string.Format("Preserved token in the selectors list for the @page at-rule, that follows a colon token and should contain a pseudo-class name, must be an Ident token, while actually is a '{0}' token with value '{1}'", next.GetPreservedToken().ValueKind().ToString(), next.GetPreservedToken().ToString())));
            return null;
        }

        String pseudoClass = ((IdentifierToken)next.GetPreservedToken()).GetLabel();
        PageSelector.PagePseudoClass? result = PageSelector.PagePseudoClass.Parse(pseudoClass);
        if (result == null)
        {
            errors.ReportError(new ErrorDetails(next.Source(), String.Format("Ident token in the selectors list for the @page at-rule, that follows a colon token, contains invalid pseudo-class name '{0}'", pseudoClass)));
            return null;
        }

        return result;
    }

    #endregion

    #endregion
}
