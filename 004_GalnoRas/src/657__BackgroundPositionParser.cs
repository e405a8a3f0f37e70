/*
 * Parses the value of a CSS background-position declaration from a token reader into a list of
 * positions, and also holds several separate conversion helpers. ParseBackgroundPosition handles
 * the global keywords and the comma-separated list, calling ConsumeAndReturnOnePosition for each
 * item. That method turns each token into a component through ParsePositionComponent and collects
 * up to four of them in a PositionAccumulator. Problems go into the shared error collection as
 * ParseError entries rather than being thrown, and a null result means the declaration or the item
 * was rejected. The other classes derive a cipher key from a string, apply a zoom setting to
 * documents by file category, buffer data for a one-shot authenticated cipher engine, and expose a
 * single preset instance.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static partial class BackgroundPositionParser
{
    /// <summary>
    /// Returns null when the value is missing, empty or has no valid position. A global keyword
    /// gives BackgroundPosition.Parse(keyword), and a list gives FromPositions. An invalid item
    /// between commas is reported and skipped without failing the whole value, so 'left top, bogus,
    /// 10% 20%' yields the valid positions plus one error for 'bogus'.
    /// </summary>
    internal static BackgroundPositionValue ParseBackgroundPosition(CssTokenReader reader, ItemCollection3 errors)
    {
        reader.ConsumeWhitespace();
        ComponentValue next;
        // When the reader has nothing left, there is no token to point at, so the error uses the
        // range from azuh().
        ComponentValue first = reader.azuf();
        if (first == null)
        {
            errors.Add(new ParseError(reader.azuh().Range(), "Value of 'background-position' CSS declaration is completely truncated"));
            return null;
        }
        // Any non-preserved first entity rejects the whole value, unlike later junk, which is
        // skipped up to the next comma.
        if (first.ReadContentType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new ParseError(first.Range(), string.Format("Value of 'background-position' CSS declaration starts with unexpected entity '{0}' of type '{1}', while only preserved tokens are allowed", (object)first.ToString(), (object)first.ReadContentType())));
            return null;
        }
        // A value that is only a semicolon is reported as empty, and azuj(1) runs before
        // returning, as at the other semicolon exits, so the semicolon is left for the caller.
        if (first.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
        {
            errors.Add(new ParseError(first.Range(), "Value of 'background-position' CSS declaration is empty and is finished with semicolon"));
            reader.azuj(1);
            return null;
        }
        if (first.GetPreservedToken().Shape() == CssTokenType.IdentToken)
        {
            string keyword = ((IdentifierToken2)first.GetPreservedToken()).GetName();
            // Global keywords are matched case-insensitively and must stand alone: only a
            // semicolon or the end of input may follow, so 'inherit left' returns null. A missing
            // semicolon after the keyword is reported, but the keyword is still returned.
            if (keyword.Equals("inherit", StringComparison.OrdinalIgnoreCase) || keyword.Equals("initial", StringComparison.OrdinalIgnoreCase) || keyword.Equals("unset", StringComparison.OrdinalIgnoreCase))
            {
                reader.ConsumeWhitespace();
                ComponentValue following = reader.azuf();
                if (following == null)
                {
                    errors.Add(new ParseError(reader.azuh().Range(), string.Format("'background-position' contains global value '{0}' and is truncated right after it without ending semicolon", (object)keyword)));
                    return BackgroundPositionValue.Parse(keyword);
                }
                if (following.ReadContentType() == ComponentValueType.PreservedToken && following.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
                {
                    reader.azuj(1);
                    return BackgroundPositionValue.Parse(keyword);
                }
                string text = "'background-position' contains global value '{0}', but it is followed by unexpected entity '{1}' of type '{2}', where only semicolon or EOF is expecting";
                errors.Add(new ParseError(following.Range(), string.Format(text, (object)keyword, (object)following.ToString(), (object)following.ReadContentType())));
                return null;
            }
            // Any other identifier, such as 'left', is not a global value, and azuj(1) lets the
            // list loop below read it again as the first component of the first position.
            reader.azuj(1);
        }
        else if (first.GetPreservedToken().Shape() == CssTokenType.CommaToken)
        {
            // A leading comma is reported but is not fatal; unlike the other branches, it gets no
            // azuj(1), so parsing goes on with the token after it.
            errors.Add(new ParseError(first.Range(), string.Format("'background-position' CSS declaration starts with comma")));
            reader.ConsumeWhitespace();
        }
        else
        {
            reader.azuj(1);
        }
        // Only items that parsed are added, so Count is the number of good positions quoted in the
        // messages below.
        List<BackgroundPosition2> positions = new List<BackgroundPosition2>();
        while (!reader.azub())
        {
            CssTokenType found;
            string message;
            BackgroundPosition2? position = ConsumeAndReturnOnePosition(reader, errors);
            if (position.HasValue)
            {
                positions.Add(position.Value);
            }
            reader.ConsumeWhitespace();
            next = reader.azuf();
            // Each position must be followed by the end of input, a semicolon or a comma; a comma
            // falls through every check below, and the loop starts the next item after it.
            if (next == null || next.ReadContentType() == ComponentValueType.PreservedToken && next.GetPreservedToken().Shape() == CssTokenType.EofToken)
            {
                break;
            }
            if (next.ReadContentType() == ComponentValueType.PreservedToken && next.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                reader.azuj(1);
                break;
            }
            // Anything else after a position is junk. ConsumeAnyOf looks for the next comma or
            // semicolon, and its result picks the recovery: EOF ends the list, a comma drops only
            // this item and goes on, and a semicolon ends the list after azuj(1).
            if (next.ReadContentType() != ComponentValueType.PreservedToken || next.GetPreservedToken().Shape() != CssTokenType.CommaToken)
            {
                found = reader.ConsumeAnyOf(true, new CssTokenType[] { CssTokenType.CommaToken, CssTokenType.SemicolonToken });
                if (found == CssTokenType.EofToken)
                {
                    string format = "Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. Declaration value is truncated (without ending semicolon).";
                    message = string.Format(format, (object)next.ToString(), (object)next.ReadContentType(), (object)positions.Count);
                    errors.Add(new ParseError(next.Range(), message));
                    break;
                }
                if (found == CssTokenType.CommaToken)
                {
                    string format = "Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. This one Position is omitted untel next found comma token.";
                    message = string.Format(format, (object)next.ToString(), (object)next.ReadContentType(), (object)positions.Count);
                    errors.Add(new ParseError(next.Range(), message));
                    continue;
                }
                if (found == CssTokenType.SemicolonToken)
                {
                    string format = "Invalid entity '{0}' of type '{1}' has occured after {2} Positions were already successfully parsed. Following semicolon was found";
                    message = string.Format(format, (object)next.ToString(), (object)next.ReadContentType(), (object)positions.Count);
                    errors.Add(new ParseError(next.Range(), message));
                    reader.azuj(1);
                    break;
                }
                // Only EofToken, CommaToken and SemicolonToken are handled above; any other result
                // is treated as an internal error.
                throw new InvalidOperationException(string.Format("Internal error - Unexpected token type '{0}' has occured", (object)found));
            }
        }
        // Also reached when every item failed, as in 'foo, bar'; the per-item errors are already
        // recorded, and this adds one more for the whole declaration.
        if (positions.Count == 0)
        {
            errors.Add(new ParseError(reader.azuh().Range(), "Value of 'background-position' CSS declaration contains no valid Position values"));
            return null;
        }
        return BackgroundPositionValue.FromPositions(positions);
    }

    /// <summary>
    /// Reads one comma-separated item and returns null on any error, after adding a ParseError. It
    /// stops at a comma or semicolon, at the end of input, or after four components. The bxyv(out,
    /// out) overload of the accumulator then builds the result or supplies the error text, which is
    /// reported over the item's span.
    /// </summary>
    internal static BackgroundPosition2? ConsumeAndReturnOnePosition(CssTokenReader reader, ItemCollection3 errors)
    {
        reader.ConsumeWhitespace();
        ComponentValue first = reader.azuf();
        if (first == null)
        {
            errors.Add(new ParseError(reader.azuh().Range(), "Input source is EOF and there is no Position components at all"));
            return null;
        }
        if (first.ReadContentType() != ComponentValueType.PreservedToken)
        {
            string text = "Input source contains entity '{0}' of type '{1}', while only preserved token is expected";
            errors.Add(new ParseError(first.Range(), string.Format(text, (object)first.ToString(), (object)first.ReadContentType())));
            return null;
        }
        IShapeProvider token = first.GetPreservedToken();
        if (token.Shape() == CssTokenType.EofToken)
        {
            errors.Add(new ParseError(token.Range(), "Input source is EOF before any Position component has occured"));
            return null;
        }
        // The first token goes back to the reader, so a comma or semicolon is left for the caller
        // and otherwise the loop below handles it like any other component.
        reader.azuj(1);
        // These checks come after azuj(1), so a stray comma, as in 'left, , top', is reported once
        // for this empty item, and the caller then reads it as the separator.
        if (token.Shape() == CssTokenType.CommaToken)
        {
            errors.Add(new ParseError(token.Range(), "Comma token has occured before any Position component"));
            return null;
        }
        if (token.Shape() == CssTokenType.SemicolonToken)
        {
            errors.Add(new ParseError(token.Range(), "Semicolon token has occured before any Position component"));
            return null;
        }
        PositionAccumulator accumulator = new PositionAccumulator();
        // The count from bxyv() stops the loop at four components, the most one item takes, as in
        // 'right 10px bottom 20px'.
        while (!reader.azub() && accumulator.bxyv() < 4)
        {
            ComponentValue component = reader.azuf();
            BackgroundPosition2 result;
            string error;
            // At the end of input, the components gathered so far become the result, and any error
            // spans from the first token to the end of the range from azuh().
            if (component == null || component.ReadContentType() == ComponentValueType.PreservedToken && component.GetPreservedToken().Shape() == CssTokenType.EofToken)
            {
                if (!accumulator.bxyv(out result, out error))
                {
                    errors.Add(new ParseError(SubstringView.CreateBetween(first.Range().GetBaseString(), first.Range().GetStartIndex(), reader.azuh().Range().GetEndIndex()), error));
                    return null;
                }
                return result;
            }
            if (component.ReadContentType() != ComponentValueType.PreservedToken)
            {
                string text = "Invalid entity '{0}' of type '{1}' (while only preserved tokens are allowed) has occured as component of Position after '{2}' valid and consumed components";
                errors.Add(new ParseError(component.Range(), string.Format(text, (object)component.ToString(), (object)component.ReadContentType(), (object)accumulator.bxyv())));
                return null;
            }
            // A separator ends the item; the error span stops one character before the separator,
            // so it covers only this item's text.
            if (component.GetPreservedToken().Shape() == CssTokenType.CommaToken || component.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                reader.azuj(1);
                if (!accumulator.bxyv(out result, out error))
                {
                    errors.Add(new ParseError(SubstringView.CreateBetween(first.Range().GetBaseString(), first.Range().GetStartIndex(), component.Range().GetStartIndex() - 1), error));
                    return null;
                }
                return result;
            }
            // A bad component drops the whole item; ParsePositionComponent has already recorded
            // why, so nothing is added here.
            BackgroundPosition? part = ParsePositionComponent(component.GetPreservedToken(), errors);
            if (!part.HasValue)
            {
                return null;
            }
            accumulator.bxyv(part.Value);
            reader.ConsumeWhitespace();
        }
        // The loop ended because azub() became true, so the result is built from whatever was
        // collected, as in the end-of-input case above.
        if (reader.azub())
        {
            BackgroundPosition2 result;
            string error;
            if (!accumulator.bxyv(out result, out error))
            {
                errors.Add(new ParseError(SubstringView.CreateBetween(first.Range().GetBaseString(), first.Range().GetStartIndex(), reader.azuh().Range().GetStartIndex() - 1), error));
                return null;
            }
            return result;
        }
        // After exactly four components the next token must close the item: nothing, a comma or a
        // semicolon is accepted, and anything else, such as a fifth keyword, rejects the item.
        if (accumulator.bxyv() == 4)
        {
            reader.ConsumeWhitespace();
            ComponentValue following = reader.azuf();
            if (following == null)
            {
                BackgroundPosition2 result;
                string error;
                if (!accumulator.bxyv(out result, out error))
                {
                    errors.Add(new ParseError(SubstringView.CreateBetween(first.Range().GetBaseString(), first.Range().GetStartIndex(), reader.azuh().Range().GetStartIndex() - 1), error));
                    return null;
                }
                return result;
            }
            if (following.ReadContentType() == ComponentValueType.PreservedToken && (following.GetPreservedToken().Shape() == CssTokenType.CommaToken || following.GetPreservedToken().Shape() == CssTokenType.SemicolonToken))
            {
                reader.azuj(1);
                BackgroundPosition2 result;
                string error;
                if (!accumulator.bxyv(out result, out error))
                {
                    errors.Add(new ParseError(SubstringView.CreateBetween(first.Range().GetBaseString(), first.Range().GetStartIndex(), following.Range().GetStartIndex() - 1), error));
                    return null;
                }
                return result;
            }
            string text = "There were already 4 Position components consumed, and comma, semicolon or EOF are expecting, while actually it is entity '{0}' ('{1}')";
            errors.Add(new ParseError(following.Range(), string.Format(text, (object)following.ReadContentType(), (object)following.ToString())));
            return null;
        }
        // Only reached if the loop exits with azub() false and a count other than four.
        throw new InvalidOperationException("Unexpected code path in 'BackgroundPositionRecognizer.ConsumeAndReturnOnePosition' method");
    }

    /// <summary>
    /// Maps one token to a component: one of the five keywords, matched case-insensitively, or a
    /// dimension, percentage or number parsed as a CssLength2 from the token's ToString text. A
    /// parsed length for which aasu() is true is refused with the unitless-number message, and any
    /// other token type is an error.
    /// </summary>
    private static BackgroundPosition? ParsePositionComponent(IShapeProvider token, ItemCollection3 errors)
    {
        if (token.Shape() == CssTokenType.IdentToken)
        {
            string keyword = ((IdentifierToken2)token).GetName();
            if ("top".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return BackgroundPosition.Top;
            }
            if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return BackgroundPosition.Right;
            }
            if ("bottom".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return BackgroundPosition.Bottom;
            }
            if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return BackgroundPosition.Left;
            }
            if ("center".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                return BackgroundPosition.Center;
            }
            errors.Add(new ParseError(token.Range(), string.Format("Only 'top', 'right', 'bottom', 'left', and 'center' keywords are allowed, but not '{0}'", (object)keyword)));
            return null;
        }
        if (token.Shape() == CssTokenType.DimensionToken || token.Shape() == CssTokenType.PercentageToken || token.Shape() == CssTokenType.NumberToken)
        {
            NumericTokenBase numeric = (NumericTokenBase)token;
            CssLength2 length;
            if (!CssLength2.aasg(numeric.ToString(), out length))
            {
                errors.Add(new ParseError(token.Range(), string.Format("Value of {0} token ('{1}') cannot be parsed as Length", (object)token.Shape(), (object)numeric.ToString())));
                return null;
            }
            if (length.aasu())
            {
                errors.Add(new ParseError(token.Range(), string.Format("Unitless non-zero numbers ({0}) are not allowed as offsets in Position", (object)length.ToString())));
                return null;
            }
            return BackgroundPosition.bxzd(length);
        }
        string text = "Unexpected token of type '{0}' has occured";
        errors.Add(new ParseError(token.Range(), string.Format(text, (object)token.Shape())));
        return null;
    }

    internal partial struct BackgroundPosition
    {
        /// <summary>
        /// bxyw holds the kind, 1 to 5 for the keyword instances below and 0 for a length whose
        /// value is kept in bxyx; keyword instances store CssLength2.aasc there.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly byte bxyw;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly CssLength2 bxyx;

        /// <summary>
        /// The static keyword fields below call this with 1 to 5.
        /// </summary>
        private BackgroundPosition(byte kind)
        {
            bxyw = kind;
            bxyx = CssLength2.aasc;
        }

        /// <summary>
        /// Kind 0 marks the instance as a length.
        /// </summary>
        private BackgroundPosition(CssLength2 length)
        {
            bxyw = 0;
            bxyx = length;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly BackgroundPosition Top = new BackgroundPosition((byte)1);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly BackgroundPosition Right = new BackgroundPosition((byte)2);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly BackgroundPosition Bottom = new BackgroundPosition((byte)3);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly BackgroundPosition Left = new BackgroundPosition((byte)4);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly BackgroundPosition Center = new BackgroundPosition((byte)5);

        /// <summary>
        /// Writes a keyword as its lowercase CSS name and a length through CssLength2's own
        /// ToString; a state that none of the checks accepts throws, quoting the raw kind byte.
        /// </summary>
        public override string ToString()
        {
            if (bxze())
            {
                return "top";
            }
            if (bxzf())
            {
                return "right";
            }
            if (bxzg())
            {
                return "bottom";
            }
            if (bxzh())
            {
                return "left";
            }
            if (bxzi())
            {
                return "center";
            }
            if (bxzd())
            {
                return bxyx.ToString();
            }
            throw new InvalidOperationException(string.Format("Invalid state '{0}' of 'PositionOneComponent' instance", (object)bxyw));
        }
    }

    private sealed partial class PositionAccumulator
    {
        /// <summary>
        /// Holds a counter and four component slots; ConsumeAndReturnOnePosition stops adding
        /// components once bxyv() returns 4.
        /// </summary>
        private int bxyq;

        private BackgroundPosition bxyr;

        private BackgroundPosition bxys;

        private BackgroundPosition bxyt;

        private BackgroundPosition bxyu;
    }
}
/// <summary>
/// Builds a Rijndael cipher whose key and IV both come from one PBKDF2 derivation, with bejo() as
/// the password and the ASCII bytes of value as the salt.
/// </summary>
internal sealed class PasswordKeyCipherFactory : CipherFactoryBase
{
    protected override System.Security.Cryptography.SymmetricAlgorithm CreateCipher(string value)
    {
        // Rfc2898DeriveBytes rejects a salt shorter than eight bytes, so a value of fewer than
        // eight characters throws ArgumentException.
        byte[] salt = System.Text.Encoding.ASCII.GetBytes(value);
        System.Security.Cryptography.Rfc2898DeriveBytes derivedBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(bejo(), salt);
        System.Security.Cryptography.RijndaelManaged algorithm = new System.Security.Cryptography.RijndaelManaged();
        // Key and IV are read one after the other from the same derivation, so with the default
        // 256-bit key and 128-bit block the key is the first 32 bytes and the IV the next 16;
        // swapping these two lines would swap what each receives.
        algorithm.Key = derivedBytes.GetBytes(algorithm.KeySize / 8);
        algorithm.IV = derivedBytes.GetBytes(algorithm.BlockSize / 8);
        return algorithm;
    }
}
/// <summary>
/// Reports the default ItemKind2 value as its alignment.
/// </summary>
internal sealed class DefaultKindProvider2 : SegmentSequence
{
    public override ItemKind2 Alignment()
    {
        return default(ItemKind2);
    }
}
/// <summary>
/// Applies the zoom from the conversion options to a document, choosing a handler by the category
/// number that the document's file extension maps to.
/// </summary>
internal sealed class ZoomConverter : IConvertProcessor
{
    /// <summary>
    /// Any category without an entry here leaves the document untouched in Process.
    /// </summary>
    private readonly IDictionary<int, ZoomHandler> handlers = new Dictionary<int, ZoomHandler>();

    public ZoomConverter()
    {
        handlers.Add(2, new ZoomHandler(ApplyPdfZoom));
        handlers.Add(4, new ZoomHandler(ApplySpreadsheetZoom));
        handlers.Add(1, new ZoomHandler(ApplyWebZoom));
        handlers.Add(3, new ZoomHandler(ApplyPresentationZoom));
    }

    /// <summary>
    /// Only PDF options with a zoom other than 100 change anything. The document is then cast to
    /// PdfPageStamper and given an open action whose destination carries the zoom as a factor, so
    /// 150 becomes 1.5.
    /// </summary>
    private static void ApplyPdfZoom(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions pdfQuavaLioptions = options as GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions;
        if (!(pdfQuavaLioptions == null) && pdfQuavaLioptions.PdfOptions.Zoom != 100)
        {
            PdfPageStamper stamper = (PdfPageStamper)document;
            DraneZo.Annotations.GoToAction goToAction = new DraneZo.Annotations.GoToAction(new DraneZo.Annotations.PELVILIAExplicitDestination(0, 0.0, 0.0, (double)pdfQuavaLioptions.PdfOptions.Zoom / 100.0));
            stamper.brsy().OpenAction = goToAction;
        }
    }

    /// <summary>
    /// Unlike the PDF and web handlers, this one does not skip a zoom of 100; every worksheet gets
    /// the zoom, overwriting any zoom it had before.
    /// </summary>
    private static void ApplySpreadsheetZoom(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        GalnoRas.Conversion.Options.Convert.SpreadsheetQuavaLioptions spreadsheetQuavaLioptions = options as GalnoRas.Conversion.Options.Convert.SpreadsheetQuavaLioptions;
        if (spreadsheetQuavaLioptions == null)
        {
            return;
        }
        foreach (Aspose.Cells.Worksheet item in (Aspose.Cells.CollectionBase<Aspose.Cells.Worksheet>)((WorkbookProcessor)document).brsy().Worksheets)
        {
            item.Zoom = ((GalnoRas.Conversion.Options.Convert.SpreadsheetQuavaLioptions)options).Zoom;
        }
    }

    /// <summary>
    /// Tries the document types in order: HTML stream, then SVG content stream, then Word document.
    /// A Word document gets ZoomPercent only when the options are Word-processing options, and any
    /// other type is left alone.
    /// </summary>
    private static void ApplyWebZoom(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        WebDocumentStream webDocument = document as WebDocumentStream;
        if (webDocument != null)
        {
            ApplyHtmlZoom(webDocument.brsy(), options);
            return;
        }
        SvgDocumentLoader svgDocument = document as SvgDocumentLoader;
        if (svgDocument != null)
        {
            ApplyHtmlZoom((System.IO.Stream)svgDocument.Content(), options);
            return;
        }
        WordDocumentProcessor wordDocument = document as WordDocumentProcessor;
        if (wordDocument != null)
        {
            if (!(options is GalnoRas.Conversion.Options.Convert.WordProcessingQuavaLioptions))
            {
                return;
            }
            wordDocument.brsy().ViewOptions.ZoomPercent = ((GalnoRas.Conversion.Options.Convert.WordProcessingQuavaLioptions)options).Zoom;
        }
    }

    /// <summary>
    /// Rewrites an HTML stream in place by inserting a style block before every '&lt;/head&gt;'.
    /// Content without '&lt;html' (a case-sensitive check), non-web options and a zoom of 100 leave
    /// it as it was.
    /// </summary>
    private static void ApplyHtmlZoom(System.IO.Stream stream, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        string @string = System.Text.Encoding.UTF8.GetString(StreamExtensions.ToByteArray(stream));
        if (string.IsNullOrEmpty(@string) || !@string.Contains("<html"))
        {
            return;
        }
        GalnoRas.Conversion.Options.Convert.WebQuavaLioptions webQuavaLioptions = options as GalnoRas.Conversion.Options.Convert.WebQuavaLioptions;
        if (!(webQuavaLioptions == null) && webQuavaLioptions.Zoom != 100)
        {
            string text = @string;
            string oldValue = "</head>";
            string format = "\r\n                <style type='text/css'>\r\n                    body {{\r\n                        zoom: {0};\r\n                        -ms-zoom: {0};\r\n                        -webkit-zoom: {0};\r\n                        -moz-transform:  scale({0},{0});\r\n                        -moz-transform-origin: left center;  \r\n                    }}\r\n                </style></head>";
            // The factor is rounded to two decimals and written with a dot, so 125 gives '1.25'
            // and 33 gives '0.33', and it is used in each zoom and scale rule of the block.
            double zoom = Math.Round((double)webQuavaLioptions.Zoom / 100.0, 2);
            string s = text.Replace(oldValue, string.Format(format, (object)zoom.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(',', '.')));
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
            // The encoded text is written back from position 0 over the original bytes, so later
            // readers get the zoomed HTML from the same stream.
            stream.Position = 0L;
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// The cast runs before the options check, so a document of another type throws
    /// InvalidCastException even when the options are not presentation options; the scale is set
    /// for any zoom, including 100.
    /// </summary>
    private static void ApplyPresentationZoom(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
    {
        PresentationConverter6 presentation = (PresentationConverter6)document;
        GalnoRas.Conversion.Options.Convert.PresentationQuavaLioptions presentationQuavaLioptions = options as GalnoRas.Conversion.Options.Convert.PresentationQuavaLioptions;
        if (!(presentationQuavaLioptions == null))
        {
            presentation.brsy().ViewProperties.SlideViewProperties.Scale = presentationQuavaLioptions.Zoom;
        }
    }

    /// <summary>
    /// Returns the same document instance it was given, changed in place by the matching handler,
    /// if any. SVG is forced to category 1 whatever its extension maps to, so ApplyWebZoom handles
    /// it through its SvgDocumentLoader branch.
    /// </summary>
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
        int dictionaryKey = categoryMap.GetCategoryByExtension(document.FileType().Extension);
        if (document.FileType() == GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg)
        {
            dictionaryKey = 1;
        }
        if (handlers.ContainsKey(dictionaryKey))
        {
            handlers[dictionaryKey](document, options);
        }
        return document;
    }

    private delegate void ZoomHandler(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options);
}
/// <summary>
/// Buffers all input and hands it to the engine in one Transform call on Flush, so the incremental
/// calls never return output.
/// </summary>
internal sealed class IesCipher : efy
{
    private readonly AuthenticatedCipher engine;

    /// <summary>
    /// Stays false until the initializing overload sets it, so size queries made before that use
    /// the decryption formula.
    /// </summary>
    private bool forEncryption;

    /// <summary>
    /// Collects every byte given to the update overloads until Flush or Reset empties it.
    /// </summary>
    private System.IO.MemoryStream buffer = new System.IO.MemoryStream();

    public IesCipher(AuthenticatedCipher engine)
    {
        if (engine == null)
        {
            throw new ArgumentNullException("engine");
        }
        this.engine = engine;
    }

    public override string __nb4428c8dada7c777a6778030()
    {
        return "IES";
    }

    /// <summary>
    /// Stores the direction and then always throws, so the parameters are never used.
    /// </summary>
    public override void __nb4428c8dada7c777a6778030(bool forEncryption, ICipherParameters parameters)
    {
        this.forEncryption = forEncryption;
        throw EnvironmentHelpers.CreateNotImplemented("IES");
    }

    public override int BlockSize()
    {
        return 0;
    }

    /// <summary>
    /// The size is the buffered bytes plus the new length, plus 20 when encrypting or minus 20 when
    /// decrypting; 100 buffered and 10 new bytes give 130 or 90, and decrypting fewer than 20 bytes
    /// in total gives a negative number.
    /// </summary>
    public override int __nb4428c8dada7c777a6778030(int length)
    {
        if (engine == null)
        {
            throw new InvalidOperationException("cipher not initialised");
        }
        int num = length + (int)buffer.Length;
        if (!forEncryption)
        {
            return num - 20;
        }
        return num + 20;
    }

    public override int ComputePaddedSize(int length)
    {
        return 0;
    }

    /// <summary>
    /// Returns null because output only appears at Flush.
    /// </summary>
    public override byte[] __nb4428c8dada7c777a6778030(byte input)
    {
        buffer.WriteByte(input);
        return null;
    }

    /// <summary>
    /// Checks the range, then buffers it, returning null like the single-byte overload.
    /// </summary>
    public override byte[] __nb4428c8dada7c777a6778030(byte[] input, int offset, int length)
    {
        if (input == null)
        {
            throw new ArgumentNullException("input");
        }
        if (offset < 0)
        {
            throw new ArgumentException("inOff");
        }
        if (length < 0)
        {
            throw new ArgumentException("length");
        }
        if (offset + length > input.Length)
        {
            throw new ArgumentException("invalid offset/length specified for input array");
        }
        buffer.Write(input, offset, length);
        return null;
    }

    /// <summary>
    /// The buffer is copied and cleared before Transform runs, so it is empty for new input even if
    /// Transform throws.
    /// </summary>
    public override byte[] Flush()
    {
        byte[] array = buffer.ToArray();
        Reset();
        return engine.Transform(array, 0, array.Length);
    }

    /// <summary>
    /// Appends the given range to anything already buffered and transforms it all at once.
    /// </summary>
    public override byte[] DecodeBlock(byte[] input, int offset, int length)
    {
        __nb4428c8dada7c777a6778030(input, offset, length);
        return Flush();
    }

    public override void Reset()
    {
        buffer.SetLength(0L);
    }
}
/// <summary>
/// Holds one instance, created eagerly by the static field, whose constructor sets the inherited
/// bejt to ConversionMode.aamv; Instance() returns that same object on every call.
/// </summary>
internal sealed class DefaultSingleton : SingletonBase
{
    private DefaultSingleton()
    {
        bejt = ConversionMode.aamv;
    }

    private static readonly DefaultSingleton instance = new DefaultSingleton();

    public static DefaultSingleton Instance()
    {
        return instance;
    }
}
