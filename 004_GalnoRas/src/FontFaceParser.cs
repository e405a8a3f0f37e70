/*
 * Builds a FontFaceRule from the tokens of an @font-face at-rule. ParseFontFaceRule walks the
 * header's component values with a CssTokenReader, skips whitespace, and steps back onto each
 * identifier so that ParseDescriptor reads it. The descriptor parsers here share that reader and
 * end by stopping at, or trying to consume, the descriptor's semicolon. Source lists gather url()
 * and local() entries, and data: URLs are decoded into in-memory fonts. Unicode ranges gather
 * start/end code point pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static partial class FontFaceParser
{
    internal static FontFaceRule ParseFontFaceRule(CssAtRule atRule)
    {
      // A rule that has sections is rejected unless its only section is a single whitespace token.
      // The descriptors themselves are read from the header, not from the sections.
      if (!CollectionExtensions.IsNullOrEmpty<ComponentValue>(atRule.Sections()))
      {
        if (atRule.Sections().Count != 1 || atRule.Sections()[0].ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || atRule.Sections()[0].GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
        {
          return null;
        }
      }
      // An empty header has no descriptors, so no rule is made. Callers get null here and also for
      // unexpected sections.
      if (atRule.Header().GetComponents().Count == 0)
      {
        return null;
      }
      FontFaceRule rule = new FontFaceRule();
      CssTokenReader reader = new CssTokenReader(atRule.Header());
      while (!reader.IsAtEnd())
      {
        ComponentValue value = reader.ConsumeNext();
        // A simple block where a descriptor is expected stops the whole parse with an exception.
        if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock)
        {
          throw new System.InvalidOperationException("Parser error - SimpleBlock should not be inside of a descriptors list in @font-face");
        }
        // Whitespace between descriptors is skipped. An identifier starts a descriptor, and any
        // other value aborts the rule with an exception instead of being ignored.
        if (value.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || value.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken)
        {
          if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && value.GetPreservedToken().Shape() == CssTokenType.IdentToken)
          {
            // The reader steps back one value so that the descriptor parser sees the identifier
            // itself as the descriptor name.
            reader.StepBack(1);
            ParseDescriptor(reader, rule);
          }
          else
          {
            throw new System.NotSupportedException(string.Format("Unexpected ComponentValue '{0}' during @font-face recognition", value.ToString()));
          }
        }
      }
      return rule;
    }

    /// <summary>
    /// Takes the next component value as the family name only when it is a string or identifier
    /// token. Otherwise the value is dropped and the rule's family stays as it was. In both cases
    /// the reader then tries to consume a semicolon.
    /// </summary>
    private static void ParseFontFamily(CssTokenReader reader, FontFaceRule rule)
    {
      ComponentValue value = reader.ConsumeNext();
      if (value.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || (value.GetPreservedToken().Shape() != CssTokenType.StringToken && value.GetPreservedToken().Shape() != CssTokenType.IdentToken))
      {
        reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
        return;
      }
      // Both string and identifier tokens are cast to NamedOwnedComponent here, and the cast
      // throws if a token is some other type.
      string family = ((NamedOwnedComponent)value.GetPreservedToken()).GetName();
      rule.FamilyName(family);
      reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
    }

    /// <summary>
    /// Gathers url() and local() entries into one FontSourceList until a semicolon or the end of
    /// the reader. The list is added to the rule even when it is empty or parsing stopped early.
    /// </summary>
    private static void ParseSources(CssTokenReader reader, FontFaceRule rule)
    {
      FontFaceRule.FontSourceList sources = new FontFaceRule.FontSourceList();
      while (!reader.IsAtEnd())
      {
        ComponentValue value = reader.ConsumeNext();
        // Whitespace and commas count as separators and are skipped. For example, url(a)
        // format("woff"), local(b) gives two entries.
        if (value.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || (value.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken && value.GetPreservedToken().Shape() != CssTokenType.CommaToken))
        {
          if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && value.GetPreservedToken().Shape() == CssTokenType.UrlToken)
          {
            // The reader steps back so that ConsumeOneUrl reads the url token itself.
            reader.StepBack(1);
            FontFaceRule.FontSourceList.UrlFontSource urlSource = ConsumeOneUrl(reader);
            if (urlSource != null)
            {
              sources.GetSources().Add(urlSource);
              continue;
            }
            // A URL source that could not be built ends the list. The reader tries to take the
            // semicolon, and the entries gathered so far are kept.
            reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
            break;
          }
          if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
          {
            // Only local() functions give a source. Any other function returns null and ends the
            // list the same way.
            FontFaceRule.FontSourceList.LocalFontSource localSource = ParseLocalSource(value.GetFunctionBlock());
            if (localSource != null)
            {
              sources.GetSources().Add(localSource);
              continue;
            }
            reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
            break;
          }
          if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
          {
            break;
          }
          // A value that is neither a separator, a source, nor a semicolon is treated as an
          // internal error and throws.
          throw new System.InvalidOperationException(string.Format("Internal error - unexpected component value '{0}' in 'src' descriptor", value.ToString()));
        }
      }
      rule.FontSources().Add(sources);
    }

    /// <summary>
    /// Reads a url token and an optional format() hint after it. It returns a remote source built
    /// from the trimmed URL or, for data: URLs, a font loaded from the base64 payload.
    /// </summary>
    private static FontFaceRule.FontSourceList.UrlFontSource ConsumeOneUrl(CssTokenReader reader)
    {
      UrlTokenFunction urlToken = reader.ConsumeNext().GetPreservedToken() as UrlTokenFunction;
      if (urlToken == null)
      {
        throw new System.InvalidOperationException("Internal error - First consumed Component Value in the 'ConsumeOneUrl' method should be the UrlToken");
      }
      FontFormat format = FontFormat.GetUndefined();
      // Whitespace is skipped before looking for format(). If the next value is not a format()
      // function with exactly one argument, it is pushed back for the caller.
      reader.ConsumeWhitespace();
      ComponentValue next = reader.ConsumeNext();
      if (next.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock
          && next.GetFunctionBlock().GetRoot().GetName().Equals("format", StringComparison.OrdinalIgnoreCase) && next.GetFunctionBlock().GetItems().Count == 1)
      {
        format = FontFormat.FromName(next.GetFunctionBlock().GetItems()[0].ToString());
      }
      else
      {
        reader.StepBack(1);
      }
      string content;
      string url = urlToken.GetName().Trim();
      if (url.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
      {
        FontResourceBase2 font;
        // A MIME type is looked up around the ';base64,' marker and, when found, mapped to a
        // format. A null lookup leaves that format undefined.
        SubstringView mimeType = TextDirectionHelper.IsWhiteSpaceOnly(url, ";base64,", false, false, 0, StringComparison.OrdinalIgnoreCase);
        FontFormat mimeFormat = ((mimeType == null) ? FontFormat.GetUndefined() : FontFormat.FromMimeCode(mimeType.GetValue()));
        // The payload is located by searching backward for 'base64,'. If it is not found, the font
        // cannot be decoded and an exception is thrown.
        content = TextDirectionHelper.IsWhiteSpaceOnly(url, "base64,", false, TextDirectionHelper.Direction.Backward, StringComparison.OrdinalIgnoreCase);
        if (content == null)
        {
          throw new System.InvalidOperationException("Internal error - Cannot find base64-encoded content of a font");
        }
        int queryIndex;
        // Each embedded font gets a new GUID-based name, so fonts from separate data URLs get
        // distinct names.
        string fontName = "embedded_font_" + System.Guid.NewGuid().ToString();

        // Everything from a '?' onward is cut off before decoding. A '?' at index 0 is left in
        // place, because only a positive index triggers the cut.
        queryIndex = content.IndexOf('?');
        if (queryIndex > 0)
        {
          content = content.Substring(0, queryIndex);
        }
        // For loading, FirstDefined gets the MIME format ahead of the format() hint. The format
        // recorded on the source puts the hint first, then the MIME format, then the loaded font's
        // own file info, so the two can differ.
        font = DocumentLoader3.LoadFromBase64(content, fontName, FontFormat.FirstDefined(new FontFormat[] { mimeFormat, format }));
        FontFormat resolvedFormat = FontFormat.FirstDefined(new FontFormat[] { format, mimeFormat, ((font != null) ? font.GetFileInfo() : FontFormat.GetUndefined()) });
        return FontFaceRule.FontSourceList.UrlFontSource.Create(font, resolvedFormat);
      }
      return FontFaceRule.FontSourceList.UrlFontSource.Create(url, format);
    }

    /// <summary>
    /// Returns null for any function other than local(). Otherwise it joins the string form of each
    /// argument and normalizes the result through CssWriter.Normalize.
    /// </summary>
    private static FontFaceRule.FontSourceList.LocalFontSource ParseLocalSource(CallExpression function)
    {
      if (!function.GetRoot().GetName().Equals("local", StringComparison.OrdinalIgnoreCase))
      {
        return null;
      }
      List<ComponentValue> items = function.GetItems();
      // The builder is rented from a pool and handed back through Return when the name is built.
      StringBuilder builder = StringBuilderPool2.Rent();
      foreach (ComponentValue item in items)
      {
        builder.Append(item.ToString());
      }
      return new FontFaceRule.FontSourceList.LocalFontSource(CssWriter.Normalize(StringBuilderPool2.Return(builder)));
    }

    /// <summary>
    /// Gathers start/end pairs from unicode-range tokens, skipping whitespace and commas, until a
    /// semicolon or the end. For example, U+0-7F, U+400-4FF gives two pairs. Any other value makes
    /// the whole descriptor give null after the reader tries to take the semicolon.
    /// </summary>
    private static FontFace.UnicodeRange2 ParseUnicodeRange(CssTokenReader reader)
    {
      FontFace.UnicodeRange2 range = new FontFace.UnicodeRange2();
      while (!reader.IsAtEnd())
      {
        ComponentValue value = reader.ConsumeNext();
        if (value.ReadContentType() != GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken || (value.GetPreservedToken().Shape() != CssTokenType.WhitespaceToken && value.GetPreservedToken().Shape() != CssTokenType.CommaToken))
        {
          if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && value.GetPreservedToken().Shape() == CssTokenType.UnicodeRangeToken)
          {
            UnicodeRangeToken token = (UnicodeRangeToken)value.GetPreservedToken();
            range.GetRanges().Add(new System.Collections.Generic.KeyValuePair<int, int>(token.Start(), token.End()));
          }
          else
          {
            if (value.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken && value.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
              break;
            }
            reader.TryConsumeToken(CssTokenType.SemicolonToken, true);
            return null;
          }
        }
      }
      return range;
    }
}
