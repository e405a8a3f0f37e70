/*
 * Parses a border-radius source string into a displayable value. It tokenizes the text, requires a
 * single function block, and dispatches on the function's name either to ArcParser or to a
 * corner-list parser that fills a BorderRadiusBuilder. The corner-list path accepts an optional
 * prefix before the radii: a table keyword with one side, a keyword with two sides naming a
 * corner, or an angle. Each prefix is closed by a comma, after which BorderRadiusParser reads the
 * remaining items into the same builder. Failures record a located message and return null, except
 * blank input, which returns null silently.
 */
using System;
using System.Collections.Generic;
using GalnoRas.HtmlCss.Css.DataTypes;
using GalnoRas.HtmlCss.Css.Parsing;

internal static class CornerRadiusParser
{
    internal static IDisplayable ParseBorderRadius(string source, RuleCollection errors)
    {
        // Blank input yields null without adding an error, unlike the empty-list case in
        // ParseComponentList.
        if (TextFlow.IsBlank(source))
        {
            return null;
        }

        // Line endings are normalized before tokenizing, and null items from ParseComponentValue
        // are dropped, so the list holds only parsed values.
        ValueTokenList tokens = SelectorTokenizer.Tokenize(LineEndingNormalizer.NormalizeText(source));
        var list = new List<ComponentValueItem>();

        while (!tokens.IsAtEnd())
        {
            ComponentValueItem item = CssParser.ParseComponentValue(tokens);

            if (item != null)
            {
                list.Add(item);
            }
        }

        return ParseComponentList(list, errors);
    }

    internal static IDisplayable ParseComponentList(List<ComponentValueItem> items, RuleCollection errors)
    {
        if (EnumerableExtensions.IsEmptySequence(items))
        {
            errors.Add(new FileLocation(null, StringTable.Lookup(678493220)));
            return null;
        }

        var stream = new CssTokenStream(items);
        // Leading whitespace is skipped; if nothing else remains, the message includes how many
        // whitespace items were skipped.
        byte skipped = stream.ConsumeWhitespace();

        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(null, string.Format(StringTable.Lookup(678493311), skipped)));
            return null;
        }

        ComponentValueItem token = stream.Read();

        // Only a function block is accepted as the first non-whitespace item, and nothing after it
        // in the list is ever read.
        if (token.GetValueType() != ComponentValueType.FunctionBlock)
        {
            errors.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678491112), PositionExtensions.GetDescription(token.GetValueType()))));
            return null;
        }

        return ParseFunctionValue(token.GetFunctionBlock(), errors);
    }

    internal static IDisplayable ParseFunctionValue(ParenthesizedArguments function, RuleCollection errors)
    {
        // Rejecting an empty argument list here also guarantees ParseCornerList a non-empty list
        // when it places an error at the last argument.
        if (EnumerableExtensions.IsEmptySequence(function.GetArguments()))
        {
            errors.Add(new FileLocation(function.GetTarget(), StringTable.Lookup(678490890)));
            return null;
        }

        string functionName = function.GetOwner().GetName();

        // Names are compared case-insensitively against four table entries. The first two lead to
        // the corner-list parser and the last two to ArcParser, and each pair differs only in the
        // boolean passed on.
        if (string.Equals(functionName, StringTable.Lookup(678490978), StringComparison.OrdinalIgnoreCase))
        {
            return ParseCornerList(function.GetArguments(), false, errors);
        }

        if (string.Equals(functionName, StringTable.Lookup(678490996), StringComparison.OrdinalIgnoreCase))
        {
            return ParseCornerList(function.GetArguments(), true, errors);
        }

        if (string.Equals(functionName, StringTable.Lookup(678490964), StringComparison.OrdinalIgnoreCase))
        {
            return ArcParser.Parse(function.GetArguments(), false, errors);
        }

        if (string.Equals(functionName, StringTable.Lookup(678490814), StringComparison.OrdinalIgnoreCase))
        {
            return ArcParser.Parse(function.GetArguments(), true, errors);
        }

        errors.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678490782), functionName)));
        return null;
    }

    private static PositionValue2 ParseCornerList(List<ComponentValueItem> arguments, bool variant, RuleCollection errors)
    {
        var builder = new BorderRadiusBuilder();
        // The boolean chosen by the function name is stored on the builder before any argument is
        // read.
        builder.SetFlag(variant);

        var stream = new CssTokenStream(arguments);
        int skipped = stream.ConsumeWhitespace();
        ComponentValueItem first = stream.Read();

        // A null read means only whitespace was present. Indexing the last argument is in range
        // because ParseFunctionValue rejected empty lists.
        if (first == null)
        {
            errors.Add(new FileLocation(arguments[arguments.Count - 1].GetTarget(), string.Format(StringTable.Lookup(678490665), skipped)));
            return null;
        }

        if (first.GetValueType() == ComponentValueType.PreservedToken)
        {
            // This branch runs only for an identifier equal, ignoring case, to one table entry.
            // Any other identifier falls through to the rewind at the end and is parsed as a
            // radius.
            if (first.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken
                && ((IdentifierNode)first.GetPreservedToken()).GetName().Equals(StringTable.Lookup(678490730), StringComparison.OrdinalIgnoreCase))
            {
                // Running out of items right after the keyword reports the keyword and its value
                // type.
                ComponentValueItem whitespace = stream.Read();

                if (whitespace == null)
                {
                    errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678490721), first, first.GetValueType())));
                    return null;
                }

                // Exactly one whitespace item must separate the keyword from the side name.
                if (whitespace.GetValueType() != ComponentValueType.PreservedToken || whitespace.GetPreservedToken().GetTokenType() != CssTokenType.WhitespaceToken)
                {
                    errors.Add(new FileLocation(whitespace.GetTarget(), string.Format(StringTable.Lookup(678490548), PositionExtensions.GetDescription(whitespace.GetValueType()), whitespace.ToString())));
                    return null;
                }

                ComponentValueItem sideToken = stream.Read();

                if (sideToken == null)
                {
                    errors.Add(new FileLocation(whitespace.GetTarget(), string.Format(StringTable.Lookup(678490721), whitespace, whitespace.GetValueType())));
                    return null;
                }

                if (sideToken.GetValueType() != ComponentValueType.PreservedToken)
                {
                    errors.Add(new FileLocation(sideToken.GetTarget(), string.Format(StringTable.Lookup(678490444), sideToken.ToString())));
                    return null;
                }

                if (sideToken.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
                {
                    errors.Add(new FileLocation(sideToken.GetTarget(), string.Format(StringTable.Lookup(678490153), sideToken.GetPreservedToken().GetTokenType().ToString())));
                    return null;
                }

                string sideName = ((IdentifierNode)sideToken.GetPreservedToken()).GetName();
                Side side;

                // The four table entries map to Top, Right, Bottom and Left, and the same mapping
                // is repeated for the second side.
                if (string.Equals(StringTable.Lookup(678486529), sideName, StringComparison.OrdinalIgnoreCase))
                {
                    side = Side.Top;
                }
                else if (string.Equals(StringTable.Lookup(678464462), sideName, StringComparison.OrdinalIgnoreCase))
                {
                    side = Side.Right;
                }
                else if (string.Equals(StringTable.Lookup(678486559), sideName, StringComparison.OrdinalIgnoreCase))
                {
                    side = Side.Bottom;
                }
                else if (string.Equals(StringTable.Lookup(678464290), sideName, StringComparison.OrdinalIgnoreCase))
                {
                    side = Side.Left;
                }
                else
                {
                    errors.Add(new FileLocation(sideToken.GetTarget(), string.Format(StringTable.Lookup(678490207), sideName)));
                    return null;
                }

                // The side name cannot be the last item; a comma or whitespace must follow it.
                ComponentValueItem next = stream.Read();

                if (next == null)
                {
                    errors.Add(new FileLocation(sideToken.GetTarget(), string.Format(StringTable.Lookup(678490721), sideToken, sideToken.GetValueType())));
                    return null;
                }

                // A comma directly after the side name ends a single-side prefix. Whitespace leads
                // to the second-side branch instead, so "side, whitespace, comma" fails there,
                // with the comma reported as a non-identifier.
                if (next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().GetTokenType() == CssTokenType.CommaToken)
                {
                    builder.SetSide(side);
                    // Whitespace after the comma is skipped so that BorderRadiusParser starts at
                    // the first radius item; the builder is then built with whatever TryParse
                    // added.
                    stream.ConsumeWhitespace();
                    BorderRadiusParser.TryParse(stream, builder, errors);
                    return builder.Build();
                }

                if (next.GetValueType() == ComponentValueType.PreservedToken && next.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
                {
                    ComponentValueItem secondToken = stream.Read();

                    if (secondToken == null)
                    {
                        errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678490721), next, next.GetValueType())));
                        return null;
                    }

                    if (secondToken.GetValueType() != ComponentValueType.PreservedToken)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(), string.Format(StringTable.Lookup(678492100), secondToken.ToString())));
                        return null;
                    }

                    if (secondToken.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(), string.Format(StringTable.Lookup(678491822), secondToken.GetPreservedToken().GetTokenType().ToString())));
                        return null;
                    }

                    string secondName = ((IdentifierNode)secondToken.GetPreservedToken()).GetName();
                    Side secondSide;

                    if (string.Equals(StringTable.Lookup(678486529), secondName, StringComparison.OrdinalIgnoreCase))
                    {
                        secondSide = Side.Top;
                    }
                    else if (string.Equals(StringTable.Lookup(678464462), secondName, StringComparison.OrdinalIgnoreCase))
                    {
                        secondSide = Side.Right;
                    }
                    else if (string.Equals(StringTable.Lookup(678486559), secondName, StringComparison.OrdinalIgnoreCase))
                    {
                        secondSide = Side.Bottom;
                    }
                    else if (string.Equals(StringTable.Lookup(678464290), secondName, StringComparison.OrdinalIgnoreCase))
                    {
                        secondSide = Side.Left;
                    }
                    else
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(), string.Format(StringTable.Lookup(678491694), secondName)));
                        return null;
                    }

                    // Two sides form a corner only when one is vertical and one horizontal, in
                    // either order. Top with bottom, or a side repeated, gives null and an error.
                    Corner? corner = GetCorner(side, secondSide);

                    if (!corner.HasValue)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(), string.Format(StringTable.Lookup(678491565), side, secondSide)));
                        return null;
                    }

                    builder.SetCorner(corner.Value);
                    // Unlike the single-side form, whitespace is allowed before the comma that
                    // closes a corner prefix.
                    stream.ConsumeWhitespace();

                    ComponentValueItem comma = stream.Read();

                    if (comma == null)
                    {
                        errors.Add(new FileLocation(secondToken.GetTarget(), string.Format(StringTable.Lookup(678490721), secondToken, secondToken.GetValueType())));
                        return null;
                    }

                    if (comma.GetValueType() != ComponentValueType.PreservedToken || comma.GetPreservedToken().GetTokenType() != CssTokenType.CommaToken)
                    {
                        errors.Add(new FileLocation(comma.GetTarget(), string.Format(StringTable.Lookup(678491612), comma.ToString(), comma.GetValueType())));
                        return null;
                    }

                    stream.ConsumeWhitespace();
                    BorderRadiusParser.TryParse(stream, builder, errors);
                    return builder.Build();
                }

                errors.Add(new FileLocation(next.GetTarget(), string.Format(StringTable.Lookup(678491510), next.ToString(), next.GetValueType())));
                return null;
            }

            // Any dimension in first position takes this branch, so it must parse as an angle from
            // its text and be followed by a comma.
            if (first.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken)
            {
                string angleText = ((NamedDimensionToken)first.GetPreservedToken()).ToString();
                AngleConverter angle;

                if (!AngleConverter.TryParse(angleText, out angle))
                {
                    errors.Add(new FileLocation(first.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678491388), angleText)));
                    return null;
                }

                builder.SetAngle(angle);
                // Whitespace may sit between the angle and its required comma.
                stream.ConsumeWhitespace();

                ComponentValueItem comma = stream.Read();

                if (comma == null)
                {
                    errors.Add(new FileLocation(first.GetTarget(), string.Format(StringTable.Lookup(678490721), first, first.GetValueType())));
                    return null;
                }

                if (comma.GetValueType() != ComponentValueType.PreservedToken || comma.GetPreservedToken().GetTokenType() != CssTokenType.CommaToken)
                {
                    errors.Add(new FileLocation(comma.GetTarget(), string.Format(StringTable.Lookup(678491171), comma.ToString(), comma.GetValueType())));
                    return null;
                }

                stream.ConsumeWhitespace();
                BorderRadiusParser.TryParse(stream, builder, errors);
                return builder.Build();
            }
        }

        // Stepping back one item lets BorderRadiusParser read the first item itself, so input with
        // no recognized prefix is parsed from its start.
        stream.Rewind(1);
        BorderRadiusParser.TryParse(stream, builder, errors);
        return builder.Build();
    }

    /// <summary>
    /// The order of the sides does not matter: (Left, Top) and (Top, Left) both give TopLeft. Pairs
    /// on the same axis, including a side paired with itself, match no test and return null.
    /// </summary>
    private static Corner? GetCorner(Side first, Side second)
    {
        if ((first == Side.Top && second == Side.Left) || (first == Side.Left && second == Side.Top))
        {
            return Corner.TopLeft;
        }

        if ((first == Side.Top && second == Side.Right) || (first == Side.Right && second == Side.Top))
        {
            return Corner.TopRight;
        }

        if ((first == Side.Bottom && second == Side.Left) || (first == Side.Left && second == Side.Bottom))
        {
            return Corner.BottomLeft;
        }

        if ((first == Side.Bottom && second == Side.Right) || (first == Side.Right && second == Side.Bottom))
        {
            return Corner.BottomRight;
        }

        return null;
    }
}
