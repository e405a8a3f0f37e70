/*
 * Turns tokenized CSS values for background-size, background-repeat and background-image into
 * typed values, reading components from a shared CssValueParser3 whose position each method
 * advances. The size and repeat parsers read one or two simple values through
 * CssStylesheetParser.ParseSimpleValue, return null for input they do not accept, and throw only
 * on a content kind they have no branch for. The image parser walks a comma-separated list and
 * stops at a semicolon, which it hands back to the parser. It reports problems through
 * ErrorReporter3 while keeping the images it could read. Data URIs become loaded images, functions
 * go through GradientParser, and other URLs are kept as plain strings.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Resources.Images;
using System;

/// <summary>
/// The background recognizer.
/// </summary>
internal static class BackgroundParser2
{
    /// <summary>
    /// Tries to parse the value of the background-size property into known types of background-size.
    /// </summary>
    /// <param name="parser">The CSS value.</param>
    /// <returns>The recognized background-size value or <c>null</c> if it's unknown value of background-size property.</returns>
    internal static BackgroundSizeValue? ParseBackgroundSize(CssValueParser3 parser)
    {
        // A null result means no simple value could be read, so the method gives up before any
        // width or height is set.
        CssValue5 container = CssStylesheetParser.ParseSimpleValue(parser);
        if (container == null)
            return null;

        // CSS-wide keywords are whole values, so each returns at once and no second component is
        // read; an !important flag in first position leaves no size at all.
        switch (container.GetKind())
        {
            case CssValue5.ContentKind.Inherit:
                return BackgroundSizeValue.Stretch;
            case CssValue5.ContentKind.Initial:
                return BackgroundSizeValue.Initial;
            case CssValue5.ContentKind.Unset:
                return BackgroundSizeValue.Fill;
            case CssValue5.ContentKind.ImportantFlag:
                return null;
        }

        // Auto is tracked in a separate flag because the Length slot cannot hold it; UnitlessZero
        // only fills the slot so the variable is assigned on every path.
        bool widthIsAuto;
        Length width;
        if (container.GetKind() == CssValue5.ContentKind.Keyword)
        {
            // Keywords are compared ignoring case, so AUTO and Cover both match; cover and contain
            // are complete values and return before any height is looked for.
            if (container.GetText().Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                widthIsAuto = true;
                width = Length.UnitlessZero;
            }
            else if (container.GetText().Equals(BackgroundSizeValue.Cover.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                return BackgroundSizeValue.Cover;
            else if (container.GetText().Equals(BackgroundSizeValue.Contain.GetKeyword(), StringComparison.OrdinalIgnoreCase))
                return BackgroundSizeValue.Contain;
            else
                return null;
        }
        else if (container.GetKind() == CssValue5.ContentKind.Length)
        {
            widthIsAuto = false;
            width = container.GetLength();
        }
        else
        {
            // Only Keyword and Length can reach this point after the switch above, so any other
            // kind has no handling here and is reported as an internal error rather than as
            // unknown input.
            throw new InvalidOperationException(string.Format(
                "Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'",
                container.GetKind(), (int)container.GetKind(), "BackgroundRecognizer.TryParseBackgroundSize"));
        }

        // With a single value the height is not given: 10px alone gives FromWidth(10px), and a
        // lone auto gives Auto.
        parser.CountWhitespace();
        if (parser.IsDeclarationEnd())
            return widthIsAuto ? BackgroundSizeValue.Auto : BackgroundSizeValue.FromWidth(width);

        // The second value may only be auto or a length; cover or contain in this position return
        // null.
        CssValue5 second = CssStylesheetParser.ParseSimpleValue(parser);
        if (second.IsInvalid())
            return null;

        bool heightIsAuto;
        Length height;
        if (second.GetKind() == CssValue5.ContentKind.Keyword)
        {
            if (second.GetText().Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                heightIsAuto = true;
                height = Length.UnitlessZero;
            }
            else
                return null;
        }
        else if (second.GetKind() == CssValue5.ContentKind.Length)
        {
            heightIsAuto = false;
            height = second.GetLength();
        }
        else
        {
            throw new InvalidOperationException(string.Format(
                "Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'",
                second.GetKind(), (int)second.GetKind(), "BackgroundRecognizer.TryParseBackgroundSize"));
        }

        // The two flags pick one of four results: auto 20px gives FromHeight(20px), 10px auto
        // gives FromWidth(10px), auto auto gives Auto, and 10px 20px keeps both.
        if (widthIsAuto && heightIsAuto)
            return BackgroundSizeValue.Auto;
        if (!widthIsAuto && heightIsAuto)
            return BackgroundSizeValue.FromWidth(width);
        if (widthIsAuto && !heightIsAuto)
            return BackgroundSizeValue.FromHeight(height);
        return BackgroundSizeValue.FromWidthAndHeight(width, height);
    }

    /// <summary>
    /// Tries to parse background-repeat of specified token values into known types of background-repeat.
    /// </summary>
    /// <param name="parser">The CSS value.</param>
    /// <returns>The recognized BackgroundRepeat value or <c>null</c> if it's unknown value of background-repeat property.</returns>
    internal static BackgroundRepeat? ParseBackgroundRepeat(CssValueParser3 parser)
    {
        // Unlike background-size, a length is never valid here, so a Length kind returns null in
        // the switch below.
        CssValue5 container = CssStylesheetParser.ParseSimpleValue(parser);
        if (container == null)
            return null;

        switch (container.GetKind())
        {
            case CssValue5.ContentKind.Inherit:
                return BackgroundRepeat.Inherit;
            case CssValue5.ContentKind.Initial:
                return BackgroundRepeat.Initial;
            case CssValue5.ContentKind.Unset:
                return BackgroundRepeat.Unset;
            case CssValue5.ContentKind.Length:
                return null;
            case CssValue5.ContentKind.ImportantFlag:
                return null;
            // repeat-x and repeat-y stand alone and return before any second value is read; any
            // other keyword must be one of the four per-axis modes.
            case CssValue5.ContentKind.Keyword:
                if (container.GetText().Equals("repeat-x", StringComparison.OrdinalIgnoreCase))
                    return BackgroundRepeat.RepeatX;
                if (container.GetText().Equals("repeat-y", StringComparison.OrdinalIgnoreCase))
                    return BackgroundRepeat.RepeatY;

                BackgroundRepeat.RepeatMode? keyword = ParseRepeatMode(container.GetText());
                if (!keyword.HasValue)
                    return null;

                // A single mode applies to both axes, so space alone gives RepeatXY(Space, Space).
                parser.CountWhitespace();
                if (parser.IsDeclarationEnd())
                    return BackgroundRepeat.RepeatXY(keyword.Value, keyword.Value);

                CssValue5 second = CssStylesheetParser.ParseSimpleValue(parser);
                if (second.IsInvalid())
                    return null;

                if (second.GetKind() == CssValue5.ContentKind.Length)
                    return null;

                // Two modes set the axes in order, so repeat no-repeat gives RepeatXY(Repeat,
                // NoRepeat); a second value of any kind other than keyword or length falls through
                // to the exception below.
                if (second.GetKind() == CssValue5.ContentKind.Keyword)
                {
                    BackgroundRepeat.RepeatMode? value = ParseRepeatMode(second.GetText());
                    if (!value.HasValue)
                        return null;
                    return BackgroundRepeat.RepeatXY(keyword.Value, value.Value);
                }

                throw new InvalidOperationException(string.Format(
                    "Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'",
                    container.GetKind(), (int)container.GetKind(), "BackgroundRecognizer.TryParseBackgroundRepeat"));
        }

        // Reached only for a content kind that none of the cases above names.
        throw new InvalidOperationException(string.Format(
            "Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'",
            container.GetKind(), (int)container.GetKind(), "BackgroundRecognizer.TryParseBackgroundRepeat"));
    }

    /// <summary>
    /// Maps the four per-axis repeat keywords, ignoring case, and returns null for anything else,
    /// including repeat-x and repeat-y, which the caller checks first.
    /// </summary>
    private static BackgroundRepeat.RepeatMode? ParseRepeatMode(string keyword)
    {
        if (keyword.Equals("repeat", StringComparison.OrdinalIgnoreCase))
            return BackgroundRepeat.RepeatMode.Repeat;
        if (keyword.Equals("space", StringComparison.OrdinalIgnoreCase))
            return BackgroundRepeat.RepeatMode.Space;
        if (keyword.Equals("round", StringComparison.OrdinalIgnoreCase))
            return BackgroundRepeat.RepeatMode.Round;
        if (keyword.Equals("no-repeat", StringComparison.OrdinalIgnoreCase))
            return BackgroundRepeat.RepeatMode.NoRepeat;
        return null;
    }

    /// <summary>
    /// Tries to parse background image references from tokenized CSS value.
    /// </summary>
    /// <param name="parser">The CSS value.</param>
    /// <param name="errors">The error reporter.</param>
    /// <returns>The parsed background images.</returns>
    internal static BackgroundImageValue ParseBackgroundImage(CssValueParser3 parser, ErrorReporter3 errors)
    {
        // The first component is examined on its own to catch empty values and single-keyword
        // values before the list loop starts.
        parser.CountWhitespace();

        ComponentValue2 first = parser.Next();
        if (first == null)
        {
            errors.Error(new ErrorDetails(parser.Source(), "Value of 'background-image' CSS declaration is completely truncated"));
            return null;
        }

        if (first.GetContentType() == ComponentValue2.ContentType2.Token)
        {
            ITokenProvider ct = first.GetToken();
            if (ct.ValueKind() == CssTokenKind.SemicolonToken)
            {
                errors.Error(new ErrorDetails(first.Source(), "Value of 'background-image' CSS declaration is empty"));
                // The semicolon is handed back so the caller still sees the end of the
                // declaration.
                parser.Rewind(1);
                return null;
            }
            if (ct.ValueKind() == CssTokenKind.IdentToken)
            {
                string id = ((IdentifierToken)ct).GetLabel();
                // none, inherit, initial and unset each map to a preset value and end parsing at
                // once, so no comma list can follow them.
                if ("none".Equals(id, StringComparison.OrdinalIgnoreCase))
                    return BackgroundImageValue.Default;
                if ("inherit".Equals(id, StringComparison.OrdinalIgnoreCase))
                    return BackgroundImageValue.Inherited;
                if ("initial".Equals(id, StringComparison.OrdinalIgnoreCase))
                    return BackgroundImageValue.Initial;
                if ("unset".Equals(id, StringComparison.OrdinalIgnoreCase))
                    return BackgroundImageValue.Unset;

                errors.Error(new ErrorDetails(first.Source(),
                    $"Value of 'background-image' CSS declaration contains unknown IdentToken '{id}'"));
                return null;
            }
            // Any token other than a URL cannot start an image list, and it fails the whole value.
            if (ct.ValueKind() != CssTokenKind.UrlToken)
            {
                errors.Error(new ErrorDetails(first.Source(),
                    $"Value of 'background-image' CSS declaration contains token of unsupported type '{ct.ValueKind()}'"));
                return null;
            }
            // A url token, or any non-token component such as a function, is handed back so the
            // loop below reads it again as the first list item.
            parser.Rewind(1);
        }
        else
            parser.Rewind(1);

        // Each pass reads one image and then one separator; images that fail to load or parse are
        // reported and skipped, while a simple block or a bad separator discards everything
        // collected.
        BackgroundImageValue bg = new BackgroundImageValue();
        while (!parser.IsAtEnd())
        {
            parser.CountWhitespace();
            ComponentValue2 t = parser.Next();
            if (t == null)
            {
                // Truncation keeps what was collected, and the message counts both lists: one
                // loaded image plus two plain URLs are reported as "after 3 images" and returned.
                if (bg.GetImages().Count > 0 || bg.GetExtraStrings().Count > 0)
                {
                    errors.Error(new ErrorDetails(
                        parser.Source(),
                        $"Value of 'background-image' CSS declaration is unexpectedly truncated after {bg.GetImages().Count + bg.GetExtraStrings().Count} images"));
                    return bg;
                }
                errors.Error(new ErrorDetails(
                    parser.Source(),
                    "Value of 'background-image' CSS declaration is unexpectedly truncated and contains no valid images"));
                return null;
            }
            // A semicolon where an image should be, as after a trailing comma, ends the list; the
            // result still counts if earlier items were collected.
            if (t.GetContentType() == ComponentValue2.ContentType2.Token && t.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                parser.Rewind(1);
                if (bg.GetImages().Count == 0 && bg.GetExtraStrings().Count == 0)
                {
                    errors.Error(new ErrorDetails(
                        parser.Source(),
                        "Value of 'background-image' CSS declaration is unexpectedly finished with semicolon token and contains no valid images"));
                    return null;
                }
                return bg;
            }
            if (t.GetContentType() == ComponentValue2.ContentType2.Token && t.GetToken().ValueKind() == CssTokenKind.UrlToken)
            {
                CssUrlToken url = (CssUrlToken)t.GetToken();
                string urlValue = url.GetLabel();
                // An empty url() is reported and skipped without ending the loop.
                if (TextDirectionAlt.IsNullOrEmpty(urlValue))
                {
                    errors.Error(new ErrorDetails(url.Source(), "url() function contains no URL link"));
                }
                else if (urlValue.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                {
                    // Data URIs are decoded now, each with a fresh GUID string as the second
                    // argument; a null result is reported and the item is skipped.
                    IImageResource imageResource = ImageResourceLoader.LoadFromDataUri(urlValue, Guid.NewGuid().ToString(), false);
                    if (imageResource == null)
                    {
                        errors.Error(new ErrorDetails(url.Source(),
                            "url() function contains link, that stores base64-encoded image content, but this content is corrupted or invalid"));
                    }
                    else
                    {
                        bg.GetImages().Add((IImage)imageResource);
                    }
                }
                else
                {
                    // Other URLs are not loaded here; they go into the extra strings list, which
                    // counts toward a non-empty result just as loaded images do.
                    bg.GetExtraStrings().Add(urlValue);
                }
            }
            else if (t.GetContentType() == ComponentValue2.ContentType2.SimpleBlock)
            {
                errors.Error(new ErrorDetails(t.Source(),
                    $"'Simple block' entity '{t.ToString()}' is an invalid value of 'background-image' CSS declaration"));
                return null;
            }
            else if (t.GetContentType() == ComponentValue2.ContentType2.FunctionBlock)
            {
                FunctionExpression f = t.GetFunction();
                // Functions are accepted only as gradients; a function that GradientParser rejects
                // is reported, but the list goes on.
                ImageSource3 gradient = GradientParser.ParseGradient(f, errors);
                if (gradient != null)
                    bg.GetImages().Add((IImage)gradient);
                else
                    errors.Error(new ErrorDetails(f.Source(),
                        $"Value of 'background-image' CSS declaration contains a function '{f.ToString()}', but it cannot be properly recognized as gradient"));
            }
            else
            {
                errors.Error(new ErrorDetails(t.Source(),
                    $"Value of 'background-image' CSS declaration contains an unexpected token '{t.ToString()}'"));
            }

            // After each item only a comma or a semicolon may follow: url(a.png), url(b.png);
            // reads a.png, the comma, b.png, then breaks at the semicolon with two strings kept.
            parser.CountWhitespace();
            ComponentValue2 c = parser.Next();

            if (c == null)
            {
                if (bg.GetImages().Count > 0 || bg.GetExtraStrings().Count > 0)
                {
                    errors.Error(new ErrorDetails(
                        parser.Source(),
                        $"Value of 'background-image' CSS declaration is unexpectedly truncated after {bg.GetImages().Count + bg.GetExtraStrings().Count} images"));
                    return bg;
                }
                errors.Error(new ErrorDetails(
                    parser.Source(),
                    "Value of 'background-image' CSS declaration is unexpectedly truncated and contains no valid images"));
                return null;
            }
            if (c.GetContentType() == ComponentValue2.ContentType2.Token && c.GetToken().ValueKind() == CssTokenKind.SemicolonToken)
            {
                // Rewound so the caller sees the semicolon, as at the other semicolon exits.
                parser.Rewind(1);
                break;
            }
            if (c.GetContentType() == ComponentValue2.ContentType2.Token && c.GetToken().ValueKind() == CssTokenKind.CommaToken)
            {
                parser.CountWhitespace();
            }
            else
            {
                errors.Error(new ErrorDetails(
                        c.Source(),
                        $"Comma or semicolon was expected after one bg-image, but instead is '{c.ToString()}' entity of '{c.GetContentType()}' type"));
                return null;
            }
        }

        // Reached after a semicolon or when the parser runs out between items; a list in which
        // every item was skipped yields null.
        if (bg.GetImages().Count > 0 || bg.GetExtraStrings().Count > 0)
        {
            return bg;
        }
        else
        {
            errors.Error(new ErrorDetails(
               parser.Source(),
               "Semicolon was met and thus value of 'background-image' is ended, but there was no valid images"));
            return null;
        }
    }
}
