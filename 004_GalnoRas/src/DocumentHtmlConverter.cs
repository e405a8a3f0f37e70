/*
 * Turns an HTML stream into an HtmlDom, and provides helpers that turn plain text into HTML.
 * LoadHtmlDocument reads the whole stream and tokenizes it, logging parse errors as warnings. It
 * may then normalize the structure and insert a trial marker. Finally it returns the
 * DocumentValidator result, or builds a new DOM whose style sheet holds six font styles. The
 * cancellation token is checked between these stages, not inside them. EncodeHtmlText escapes
 * markup characters and whitespace, and LinkifyUrls wraps http and https addresses in anchors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using GalnoRas.Viewer.Logging;

internal static partial class DocumentHtmlConverter
{
    internal static HtmlDom LoadHtmlDocument(
      Stream stream,
      ConverterSettings2 settings,
      bool isLicensed,
      string trialMessage,
      ILogger logger,
      CancellationToken cancellationToken)
    {
      // UTF-8 is the fallback both for reading the stream and for the charset set at the end, so
      // both use the same encoding.
      Encoding encoding = Encoding.UTF8;
      string str = new StreamReader(stream, settings.GetEncoding() ?? encoding).ReadToEnd();
      cancellationToken.ThrowIfCancellationRequested();
      ItemCollection3 parseErrors = new ItemCollection3();
      TokenList html = TagTokens.Tokenize(str, 0, TagTokens.TagFlags.NoneEnabled, parseErrors);
      if (logger != null && parseErrors.Count > 0)
      {
        foreach (ParseError error in parseErrors)
          logger.Warning(error.GetMessage());
      }
      cancellationToken.ThrowIfCancellationRequested();
      if (settings.GetUseBom())
        StructureNormalizer.Normalize(html);
      cancellationToken.ThrowIfCancellationRequested();
      // The marker goes into the token list before validation, so it appears in either returned
      // DOM.
      if (!isLicensed)
        DocumentHtmlConverter.InsertTrialMarker(html, trialMessage);
      // A non-null result ends the method here, and the style sheet and charset steps below do not
      // run for it.
      HtmlDom validated = DocumentValidator.TryConvert(html, settings, logger);
      if (validated != null)
        return validated;
      cancellationToken.ThrowIfCancellationRequested();
      HtmlDom dom = DocumentHtmlConverter.CreateHtmlDom(html, settings.GetKeepOpen(), settings.GetDetectEncoding(), settings.GetThrowOnError(), settings.GetOptions().GetRenderMode());
      // One sheet named style.css receives all six font styles. The body style goes to the part
      // chosen by the options, and the others go to fixed parts.
      CssStyleSheet styleSheet = new CssStyleSheet("style.css");
      dom.GetStyleSheets().Add(styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetHeaderStyle(), HtmlPart.Header, styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetFooterStyle(), HtmlPart.Footer, styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetCaptionStyle(), HtmlPart.Caption, styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetBodyStyle(), settings.GetOptions().GetBodyPart(), styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetTableStyle(), HtmlPart.Table, styleSheet);
      FontStyleBuilder.WriteFontStyle(settings.GetRecords().GetLinkStyle(), HtmlPart.Link, styleSheet);
      dom.GetDocumentElement().SetCharset(settings.GetEncoding() ?? encoding);
      return dom;
    }

    /// <summary>
    /// Places a Trial start tag carrying the message among the leading top-level tokens. If the
    /// list has fewer than eleven nodes and lacks any of the three kinds, nothing is inserted.
    /// </summary>
    private static void InsertTrialMarker(TokenList tokens, string message)
    {
      AttributeCollection2 attributes = new AttributeCollection2();
      attributes.Add(new HtmlAttribute("message", message));
      StartTag trialTag = new StartTag(null, null, "Trial", false, true, attributes);
      SelectorNode node = tokens.First();
      bool hasDeclaration = false;
      bool hasDoctype = false;
      bool hasStartTag = false;
      int num = 0;
      while (node != null)
      {
        ++num;
        if (node is XmlDeclaration2)
          hasDeclaration = true;
        else if (node is DoctypeMarkup)
          hasDoctype = true;
        else if (node is StartTag)
          hasStartTag = true;
        // Fires once an XML declaration, a doctype and a start tag have all been seen, or at the
        // eleventh node. For example, declaration, doctype, html puts the marker just after the
        // html start tag.
        if (hasDeclaration && hasDoctype && hasStartTag || num > 10)
        {
          // Inserting before the next sibling places the marker after the current node. When the
          // current node is last, the marker goes before it instead.
          tokens.InsertBefore(trialTag, node.GetNextSibling() ?? node);
          break;
        }
        node = node.GetNextSibling();
      }
    }

    internal static string EncodeHtmlText(string text)
    {
      // Empty input is returned as is, without renting a builder.
      if (text == "")
        return text;
      StringBuilder stringBuilder = StringBuilderPool2.Rent(text.Length);
      for (int index = 0; index < text.Length; ++index)
      {
        char ch = text[index];
        // A CR, or a CR LF pair taken as one unit, becomes <br/>. A lone LF falls through to the
        // whitespace branch below.
        if ((int) ch == 13)
        {
          if (index + 1 < text.Length && (int) text[index + 1] == 10)
            ++index;
          stringBuilder.Append("<br/>");
        }
        else
        {
          if ((int) ch == 60)
          {
            stringBuilder.Append("&lt;");
            continue;
          }
          if ((int) ch == 62)
          {
            stringBuilder.Append("&gt;");
            continue;
          }
          if ((int) ch == 38)
          {
            stringBuilder.Append("&amp;");
            continue;
          }
          if ((int) ch == 9)
          {
            // A tab becomes two em spaces.
            stringBuilder.Append("&emsp;&emsp;");
            continue;
          }
          // Any other whitespace, such as a lone LF, starts a run that absorbs the spaces after
          // it. A run of n characters becomes n-1 &nbsp; plus one space, so three spaces give
          // "&nbsp;&nbsp; ". A single whitespace character at the very end is kept unchanged.
          if (char.IsWhiteSpace(ch))
          {
            if (index == text.Length - 1)
            {
              stringBuilder.Append(ch);
            }
            else
            {
              int num1 = 1;
              int index1;
              // Only ASCII spaces extend the run; a tab or LF after it starts its own handling on
              // the next pass.
              for (index1 = index + 1; index1 < text.Length && (int) text[index1] == 32; ++index1)
                ++num1;
              // If the run reaches the end, index jumps past it and the loop stops. Otherwise
              // index stops on the last space, so the loop increment lands on the next character.
              if (index1 == text.Length)
                index = index1;
              else
                index = index1 - 1;
              if (num1 == 1)
                stringBuilder.Append(' ');
              else
                stringBuilder.Append(TextDirectionHelper.Repeat("&nbsp;", num1 - 1) + " ");
            }
          }
          else
            stringBuilder.Append(ch);
        }
      }
      return StringBuilderPool2.Return(stringBuilder);
    }

    /// <summary>
    /// Works in two stages: it first finds the span of each link, then rebuilds the text with each
    /// span replaced by an exported anchor.
    /// </summary>
    internal static string LinkifyUrls(string text, QuoteType2 quoteType)
    {
      List<SubstringView> wList = TextDirectionHelper.FindAllOccurrences(text, StringComparison.OrdinalIgnoreCase, "http://", "https://");
      if (wList.Count == 0)
        return text;
      // The loop below treats adjacent list entries as consecutive matches in the text.
      wList.Sort();
      List<SubstringView> links = new List<SubstringView>(wList.Count);
      for (int index1 = 0; index1 < wList.Count; ++index1)
      {
        SubstringView match = wList[index1];
        // A link may extend at most to the character before the next match, or to the last
        // character for the final match.
        int num = index1 == wList.Count - 1 ? text.Length - 1 : wList[index1 + 1].GetStartIndex() - 1;
        int index2 = 0;
        for (int index3 = match.GetEndIndex() + 1; index3 <= num; ++index3)
        {
          bool flag = DocumentHtmlConverter.IsUrlChar(text[index3]);
          if (flag && index3 == num)
          {
            links.Add(SubstringView.CreateBetween(text, match.GetStartIndex(), index3));
            break;
          }
          if (!flag || index3 >= num)
          {
            if (!flag && index2 > 0)
            {
              links.Add(SubstringView.CreateBetween(text, match.GetStartIndex(), index3 - 1));
              break;
            }
            // A prefix followed directly by a non-URL character, or by nothing, yields no link.
            if (flag || index2 != 0)
              throw new InvalidOperationException("Internal error - Unexpected condition in the 1st stage of URI transformation");
            break;
          }
          ++index2;
        }
      }
      if (links.Count == 0)
        return text;
      StringBuilder stringBuilder = StringBuilderPool2.Rent(text.Length);
      int num1 = 0;
      for (int index = 0; index < links.Count; ++index)
      {
        SubstringView link = links[index];
        // Text between links goes through EncodeSegment before the anchor is appended.
        if (link.GetStartIndex() > 0 && num1 < link.GetStartIndex())
          stringBuilder.Append(TextDirectionHelper.EncodeSegment(text, num1, link.GetStartIndex(), true, false, true));
        AnchorElement anchor = new AnchorElement();
        anchor.SetHref(link.GetValue());
        anchor.SetTarget(LinkTarget.BlankTarget);
        anchor.AppendText(link.GetValue());
        // Each anchor opens in a blank target and is exported with the caller's quote mode.
        RenderSettings6 renderSettings = new RenderSettings6();
        renderSettings.SetMode(quoteType);
        string str = anchor.Export(renderSettings);
        stringBuilder.Append(str);
        // Moves past the link so that the next gap, or the tail, starts after it.
        num1 = link.GetEndIndex() + 1;
      }
      if (num1 < text.Length)
        CollectionHelpers.AppendSubstring(stringBuilder, text, num1);
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Linear search over letters, digits and URI punctuation. Spaces, double quotes and anything
    /// else end a link.
    /// </summary>
    private static bool IsUrlChar(char a)
    {
      for (int index = 0; index < "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~:/?#[]@!$&'()*+,;=".Length; ++index)
      {
        if ((int) a == (int) "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~:/?#[]@!$&'()*+,;="[index])
          return true;
      }
      return false;
    }
}
