/*
 * Parses the value of counter properties from a CSS token stream into CounterIncrement or
 * CounterReset objects. Each public method first reads one component value: CSS-wide keywords and
 * one specific keyword return fixed instances, and a length makes the value invalid (null). Any
 * other keyword is pushed back so that ParseCounterList can read the whole list from its start.
 * The list parser stops at a semicolon or at end of input and leaves a semicolon unread.
 */
using System;
using System.Collections.Generic;
using GalnoRas.HtmlCss.Css.Parsing;

internal static class CssValueParser5
{
    /// <summary>
    /// An invalid value returns null. Kinds other than those listed throw InvalidOperationException
    /// instead of returning null.
    /// </summary>
    internal static CounterIncrement ParseCssValueNode(CssTokenStream stream)
    {
        CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
        if (value == null)
        {
            return null;
        }

        switch (value.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return CounterIncrement.Inherit;
            case CssValue4.ValueKind.Initial:
                return CounterIncrement.Initial;
            case CssValue4.ValueKind.Unset:
                return CounterIncrement.Unset;
            case CssValue4.ValueKind.Length:
                return null;
            case CssValue4.ValueKind.Keyword:
                if (string.Equals(StringTable.Lookup(678501645), value.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                {
                    return CounterIncrement.None;
                }
                break;
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int)value.GetKind(), StringTable.Lookup(678517258)));
        }

        // Steps back over the keyword just read, so that it becomes the first counter name in the
        // list.
        stream.Rewind(1);
        List<QualifiedName> counters = ParseCounterList(stream);
        if (counters == null)
        {
            return null;
        }
        return CounterIncrement.FromCounters(counters);
    }

    /// <summary>
    /// Takes the same steps as ParseCssValueNode, but produces CounterReset instances and builds
    /// the list result with FromParts.
    /// </summary>
    internal static CounterReset ParseCssValueTyped(CssTokenStream stream)
    {
        CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
        if (value == null)
        {
            return null;
        }

        switch (value.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return CounterReset.Inherit;
            case CssValue4.ValueKind.Initial:
                return CounterReset.Unset;
            case CssValue4.ValueKind.Unset:
                return CounterReset.Revert;
            case CssValue4.ValueKind.Length:
                return null;
            case CssValue4.ValueKind.Keyword:
                if (string.Equals(StringTable.Lookup(678501645), value.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                {
                    return CounterReset.Initial;
                }
                break;
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int)value.GetKind(), StringTable.Lookup(678517368)));
        }

        stream.Rewind(1);
        List<QualifiedName> counters = ParseCounterList(stream);
        if (counters == null)
        {
            return null;
        }
        return CounterReset.FromParts(counters);
    }

    /// <summary>
    /// Builds the counter list from names, each optionally followed by a number. A name is held
    /// pending until the next name or number arrives. For "a 2 b" this yields a with 2, then b with
    /// no value; for "a b" the second name flushes a, and b is added after the loop. Returns null
    /// on a block, a function, a token that is neither ident nor number, or a number with no name
    /// before it. Input that ends at once gives an empty list.
    /// </summary>
    private static List<QualifiedName> ParseCounterList(CssTokenStream stream)
    {
        var counters = new List<QualifiedName>();
        bool hasName = false;
        string name = null;
        CssTokenType tokenType;
        while (true)
        {
            ComponentValueItem item = stream.Read();
            ComponentValueType valueType = item.GetValueType();
            if (valueType == ComponentValueType.SimpleBlock || valueType == ComponentValueType.FunctionBlock)
            {
                return null;
            }

            IStyleToken token = item.GetPreservedToken();
            tokenType = token.TokenType;
            if (tokenType == CssTokenType.SemicolonToken || tokenType == CssTokenType.EofToken)
            {
                break;
            }
            if (tokenType == CssTokenType.WhitespaceToken)
            {
                continue;
            }

            if (tokenType == CssTokenType.IdentToken)
            {
                var identifier = (IdentifierNode)token;
                if (!hasName)
                {
                    name = identifier.GetName();
                    hasName = true;
                    continue;
                }

                var counter = new QualifiedName(name);
                name = identifier.GetName();
                counters.Add(counter);
                continue;
            }

            if (tokenType != CssTokenType.NumberToken)
            {
                return null;
            }

            var number = (NumberToken)token;
            // Only a number whose kind is not NumericKind.Number is accepted, and its integer
            // value is stored with the pending name.
            if (number.GetNumber().GetKind() == NumericValue2.NumericKind.Number)
            {
                return null;
            }
            if (!hasName)
            {
                return null;
            }

            hasName = false;
            var counterWithValue = new QualifiedName(name, number.GetNumber().GetIntValue());
            name = null;
            counters.Add(counterWithValue);
        }

        if (name != null)
        {
            counters.Add(new QualifiedName(name));
        }
        // Steps back so that the next read returns the semicolon again.
        if (tokenType == CssTokenType.SemicolonToken)
        {
            stream.Rewind(1);
        }
        return counters;
    }
}
