/*
 * Builds MinorFormattingLoss warnings with source Layout, whose text combines a message with a
 * location for the source object, and passes them to a warning callback. Only Node sources get a
 * real location. For a node, the code walks up its ancestors, describes each one by a type name
 * and details, and joins the entries with a separator. Body is skipped, and the walk stops at
 * Document or GlossaryDocument. LayoutEntity and DocumentNode sources always yield an empty
 * location.
 */
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;

internal sealed class WarningMessages
{
  internal static WarningInfo CreateWarning(string message, object source)
  {
    return new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Layout, string.Format(StringTable.cgza(1247028110), (object) message, (object) WarningMessages.GetLocation(source)));
  }

  internal static void Warn(DocumentStore store, string message, object source)
  {
    // Nothing is sent when embl accepts the message or the store returns no callback from emca.
    if (store.embl(message) || store.emca() == null)
      return;
    store.emca().Warning(WarningMessages.CreateWarning(message, source));
  }

  internal static void Warn(IWarningCallback callback, string message, object source)
  {
    // A null callback drops the warning silently.
    if (callback == null)
      return;
    callback.Warning(WarningMessages.CreateWarning(message, source));
  }

  private static string GetLocation(object source)
  {
    string str;
    // The type checks run in order and the first match wins; any other object, including null,
    // gives an empty location.
    if (source is Node)
      str = WarningMessages.GetNodePath((Node) source);
    else if (source is LayoutEntity)
      str = WarningMessages.GetLayoutPath((LayoutEntity) source);
    else if (source is DocumentNode)
      str = WarningMessages.GetDocumentNodePath((DocumentNode) source);
    else
      str = string.Empty;
    // The prefix is added only when dwlf returns true for the built location.
    if (StringHelper.dwlf(str))
      str = StringTable.cgza(1246948639) + str;
    return str;
  }

  private static string GetNodePath(Node node)
  {
    if (node == null)
      return string.Empty;
    StringBuilder stringBuilder = new StringBuilder();
    // The path runs from the given node outward. For example, a run in a paragraph directly under
    // a section's body yields run, paragraph, section, and then stops at the document.
    for (Node ancestor = node; ancestor != null; ancestor = ancestor.ParentNode)
    {
      if (ancestor.NodeType != NodeType.Body)
      {
        // The check comes before any text is appended, so the document root never appears in the
        // path.
        if (ancestor.NodeType == NodeType.Document || ancestor.NodeType == NodeType.GlossaryDocument)
          break;
        // The separator goes before every entry except the first one written, so the path has
        // no leading separator.
        if (stringBuilder.Length > 0)
          stringBuilder.Append(StringTable.cgza(1247083913));
        stringBuilder.Append(WarningMessages.DescribeNode(ancestor));
      }
    }
    return stringBuilder.ToString();
  }

  private static string DescribeNode(Node node)
  {
    // Uses the same format string as CreateWarning, here with the type name and details as its two
    // arguments.
    return string.Format(StringTable.cgza(1247028110), (object) WarningMessages.GetNodeTypeName(node), (object) WarningMessages.GetNodeDetails(node));
  }

  private static string GetNodeTypeName(Node node)
  {
    switch (node.NodeType)
    {
      case NodeType.Any:
        return StringTable.cgza(1247195520);
      case NodeType.Body:
        return StringTable.cgza(1246948618);
      case NodeType.BookmarkEnd:
        return StringTable.cgza(1246948615);
      case NodeType.BookmarkStart:
        return StringTable.cgza(1246948596);
      case NodeType.BuildingBlock:
        return StringTable.cgza(1246948575);
      case NodeType.Cell:
        return StringTable.cgza(1246950859);
      // The comment and both comment-range types share one name; the three field node types below
      // also share one.
      case NodeType.Comment:
      case NodeType.CommentRangeStart:
      case NodeType.CommentRangeEnd:
        return StringTable.cgza(1246948546);
      case NodeType.Document:
        return StringTable.cgza(1246948540);
      case NodeType.FieldStart:
      case NodeType.FieldSeparator:
      case NodeType.FieldEnd:
        return StringTable.cgza(1246948525);
      case NodeType.Footnote:
        // A Footnote node gets one name when its FootnoteType is Footnote and another for any
        // other type.
        return ((Footnote) node).FootnoteType != FootnoteType.Footnote ? StringTable.cgza(1246948505) : StringTable.cgza(1246948491);
      case NodeType.FormField:
        return StringTable.cgza(1246948484);
      case NodeType.GlossaryDocument:
        return StringTable.cgza(1246948459);
      case NodeType.GroupShape:
        return StringTable.cgza(1246948435);
      case NodeType.HeaderFooter:
        // Each of the six header and footer types has its own name; any other value falls back to
        // the same text as the outer default.
        switch (((HeaderFooter) node).HeaderFooterType)
        {
          case HeaderFooterType.FooterEven:
            return StringTable.cgza(1246948417);
          case HeaderFooterType.FooterFirst:
            return StringTable.cgza(1246948394);
          case HeaderFooterType.FooterPrimary:
            return StringTable.cgza(1246948370);
          case HeaderFooterType.HeaderEven:
            return StringTable.cgza(1246948357);
          case HeaderFooterType.HeaderFirst:
            return StringTable.cgza(1246946286);
          case HeaderFooterType.HeaderPrimary:
            return StringTable.cgza(1246946262);
          default:
            return StringTable.cgza(1246946106);
        }
      case NodeType.Null:
        return StringTable.cgza(1247081563);
      case NodeType.OfficeMath:
        return StringTable.cgza(1246946233);
      case NodeType.Paragraph:
        return StringTable.cgza(1246950825);
      case NodeType.Row:
        return StringTable.cgza(1246950877);
      case NodeType.Run:
        return StringTable.cgza(1246946209);
      case NodeType.Section:
        return StringTable.cgza(1246950883);
      case NodeType.Shape:
        // A Shape's name depends on whether its markup language is Vml.
        return ((Shape) node).MarkupLanguage == ShapeMarkupLanguage.Vml ? StringTable.cgza(1246950749) : StringTable.cgza(1246946207);
      case NodeType.SmartTag:
        return StringTable.cgza(1246946176);
      case NodeType.SpecialChar:
        return StringTable.cgza(1246946160);
      case NodeType.StructuredDocumentTag:
        return StringTable.cgza(1246946136);
      case NodeType.System:
        return StringTable.cgza(1247080872);
      case NodeType.Table:
        return StringTable.cgza(1247197283);
      default:
        return StringTable.cgza(1246946106);
    }
  }

  private static string GetNodeDetails(Node node)
  {
    switch (node.NodeType)
    {
      case NodeType.BookmarkStart:
        return string.Format(StringTable.cgza(1246946090), (object) ((BookmarkStart) node).Name);
      case NodeType.BookmarkEnd:
        return string.Format(StringTable.cgza(1246946090), (object) ((BookmarkEnd) node).Name);
      case NodeType.Run:
        // The run's text goes through dwld with 10 before formatting.
        return string.Format(StringTable.cgza(1246946090), (object) StringHelper.dwld(((Run) node).GetText(), 10));
      case NodeType.Section:
      case NodeType.Table:
      case NodeType.Row:
      case NodeType.Cell:
      case NodeType.Paragraph:
        // Block-level nodes are identified by their position among siblings of the same type,
        // computed by GetSiblingIndex.
        return string.Format(StringTable.cgza(1247236964), (object) WarningMessages.GetSiblingIndex(node));
      case NodeType.Comment:
        Comment comment = (Comment) node;
        return string.Format(StringTable.cgza(1246946085), (object) comment.Id, (object) StringHelper.dwld(comment.GetText(), 10));
      case NodeType.CommentRangeStart:
        return string.Format(StringTable.cgza(1246946057), (object) ((CommentRangeStart) node).Id);
      case NodeType.CommentRangeEnd:
        return string.Format(StringTable.cgza(1246946057), (object) ((CommentRangeEnd) node).Id);
      case NodeType.Shape:
      case NodeType.GroupShape:
        // VML shapes are described by feva and Name, and other shapes by Width and Height.
        if (((ShapeBase) node).MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
          ShapeBase shapeBase = (ShapeBase) node;
          return string.Format(StringTable.cgza(1246946085), (object) shapeBase.feva(), (object) shapeBase.Name);
        }
        ShapeBase shapeBase1 = (ShapeBase) node;
        return string.Format(StringTable.cgza(1246946043), (object) shapeBase1.Width, (object) shapeBase1.Height);
      case NodeType.SpecialChar:
        string text = ((SpecialChar) node).GetText();
        // Splits the first character into its high and low byte; for example, U+000C gives {0x00,
        // 0x0C}. text must be non-empty, or text[0] throws.
        byte[] bytes = new byte[2]
        {
          (byte) ((uint) text[0] >> 8),
          (byte) text[0]
        };
        return string.Format(StringTable.cgza(1246946036), (object) StringHelper.dwld(bytes));
      default:
        // Node types without their own case contribute no details.
        return string.Empty;
    }
  }

  private static int GetSiblingIndex(Node node)
  {
    // Counting starts at 1 and adds one for each earlier sibling of the same type. With children
    // P, Table, P, P, the last paragraph gets 3. The node must have a parent.
    int num = 1;
    for (Node nextSibling = node.ParentNode.FirstChild; nextSibling != null && (object) nextSibling != (object) node; nextSibling = nextSibling.NextSibling)
    {
      if (nextSibling.NodeType == node.NodeType)
        ++num;
    }
    return num;
  }

  private static string GetLayoutPath(LayoutEntity entity) => string.Empty;

  private static string GetDocumentNodePath(DocumentNode documentNode) => string.Empty;
}
