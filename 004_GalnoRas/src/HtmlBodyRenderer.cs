/*
 * Renders a linked chain of text segments as HTML. The whole chain goes inside one optional block
 * element, and each segment is wrapped in its own bold, italic and link tags.
 */
using System.Text;

internal sealed class HtmlBodyRenderer : UrlBuilderBase
{
    protected override string Serialize(PathSegment segment, TextLayoutOptions options) {
        StringBuilder stringBuilder = new StringBuilder();
        // The block tag is kept so that the matching closing tag can be written after the last
        // segment.
        string blockTag = HtmlBodyRenderer.OpenBlock(stringBuilder, options);
        System.Collections.Generic.Stack<string> stringStack = new System.Collections.Generic.Stack<string>();
        for (; segment != null; segment = segment.GetNext())
        {
            // Each segment opens and closes its own tags, so formatting never carries over from
            // one segment to the next.
            stringStack.Clear();
            if (segment.GetKind().IsBold())
            {
                stringStack.Push("b");
                stringBuilder.Append("<b>");
            }
            if (segment.GetKind().IsItalic())
            {
                stringStack.Push("i");
                stringBuilder.Append("<i>");
            }
            if (segment.HasLabel())
            {
                stringStack.Push("a");
                stringBuilder.AppendFormat("<a href=\"{0}\">", (object)System.Net.WebUtility.HtmlEncode(segment.GetLabel() ?? string.Empty));
            }
            stringBuilder.Append(HtmlBodyRenderer.Escape(segment.GetPath()));
            // The stack closes tags in the reverse of their opening order, so a bold, italic
            // segment "x<y" becomes "<b><i>x&lt;y</i></b>".
            while (stringStack.Count > 0)
                HtmlBodyRenderer.CloseTag(stringBuilder, stringStack.Pop());
        }
        HtmlBodyRenderer.CloseTag(stringBuilder, blockTag);
        return stringBuilder.ToString();
    }

    private static string GetHeadingTag(string caption) {
      // A heading caption such as "h2" matches regardless of case, and any other caption returns
      // an empty string.
      switch ((caption ?? string.Empty).ToUpperInvariant())
      {
        case "H1":
          return "h1";
        case "H2":
          return "h2";
        case "H3":
          return "h3";
        case "H4":
          return "h4";
        case "H5":
          return "h5";
        case "H6":
          return "h6";
        default:
          return string.Empty;
      }
    }

    private static string Escape(string text) {
      // The ampersand is replaced first so that the entities added after it are not escaped again.
      // CRLF is replaced before a bare LF so that a Windows line break produces a single <br/>.
      return text == null ? string.Empty : text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;").Replace("\r\n", "<br/>").Replace("\n", "<br/>");
    }

    private static void CloseTag(StringBuilder builder, string tag) {
      // A null or empty tag writes nothing, which is what happens when OpenBlock opened no block.
      if (string.IsNullOrEmpty(tag))
        return;
      builder.AppendFormat("</{0}>", (object) tag);
    }

    private static string OpenBlock(StringBuilder builder, TextLayoutOptions options) {
        // When the options report visible, no block element is opened and an empty tag is
        // returned.
        if (options.GetVisible())
            return string.Empty;
        string str = HtmlBodyRenderer.GetHeadingTag(options.GetCaption());
        if (string.IsNullOrEmpty(str))
            str = "p";
        builder.AppendFormat("<{0}>", (object)str);
        return str;
    }
}
