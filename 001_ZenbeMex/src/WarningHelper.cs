/*
 * Builds minor formatting-loss warnings from the layout stage and sends them to a callback, with a
 * text description of where the problem arose appended. Warn consults the context first and sends
 * only when Z returns false and Y() is not null; WarnTo sends whenever a callback is given. The
 * location text comes from GetSourceDescription. For a Node it follows f() from node to node and
 * joins a type name and details for each one, while gla and cla sources yield empty text.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;
using ZenbeMex.Properties;
using System.Globalization;
using System.Text;

internal sealed class WarningHelper
{
    public WarningHelper()
    {
    }

    /// <summary>
    /// Each warning has the fixed type MinorFormattingLoss and source Layout, and only its text
    /// varies: the message and the source description are merged through the same format string
    /// that GetNodeDescription uses.
    /// </summary>
    internal static WarningInfo CreateWarning(string message, object source)
    {
        return new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Layout, string.Format(iEb.i(-612981732), message, GetSourceDescription(source)));
    }

    internal static void Warn(Tla context, string message, object source)
    {
        // When Z accepts the message nothing is sent; otherwise Y() is called a second time to
        // deliver the warning.
        if (!context.Z(message) && context.Y() != null)
        {
            context.Y().Warning(CreateWarning(message, source));
        }
    }

    /// <summary>
    /// Unlike Warn, no context filter applies here, and a null callback simply drops the warning.
    /// </summary>
    internal static void WarnTo(IWarningCallback callback, string message, object source)
    {
        if (callback != null)
        {
            callback.Warning(CreateWarning(message, source));
        }
    }

    /// <summary>
    /// Node sources give a path, gla and cla sources go to their Describe overloads, and anything
    /// else, null included, falls through to empty text.
    /// </summary>
    private static string GetSourceDescription(object source)
    {
        string text;
        if (source is Node)
        {
            text = GetNodePath((Node)source);
        }
        else if (source is gla)
        {
            text = Describe((gla)source);
        }
        else if (source is cla)
        {
            text = Describe((cla)source);
        }
        else
        {
            text = string.Empty;
        }

        // The fixed prefix is added only when VO.d(text) returns true.
        if (VO.d(text))
        {
            text = iEb.i(-613164094) + text;
        }

        return text;
    }

    private static string GetNodePath(Node start)
    {
        if (start == null)
        {
            return string.Empty;
        }

        StringBuilder stringBuilder = new StringBuilder();
        // The walk starts at start itself, so the innermost node comes first. Body nodes are
        // skipped without ending the walk, and a Document or GlossaryDocument node ends it without
        // being included. A Run in a Paragraph in a Body in a Section gives Run, Paragraph,
        // Section in that order.
        for (Node node = start; node != null; node = node.f())
        {
            if (node.NodeType != NodeType.Body)
            {
                if (node.NodeType == NodeType.Document || node.NodeType == NodeType.GlossaryDocument)
                {
                    break;
                }

                // The joining text goes only between parts, never before the first one.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(iEb.i(-612993985));
                }

                stringBuilder.Append(GetNodeDescription(node));
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// The type name fills the first slot of the shared format string and the details fill the
    /// second.
    /// </summary>
    private static string GetNodeDescription(Node node)
    {
        return string.Format(iEb.i(-612981732), GetNodeTypeName(node), GetNodeDetails(node));
    }

    /// <summary>
    /// A comment and its two range markers share one name, as do the three field markers. Footnote
    /// nodes are split by FootnoteType and shapes by markup language.
    /// </summary>
    private static string GetNodeTypeName(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.Any:
                return iEb.i(-613137107);
            case NodeType.Body:
                return iEb.i(-613164239);
            case NodeType.BookmarkEnd:
                return iEb.i(-613164246);
            case NodeType.BookmarkStart:
                return iEb.i(-613164257);
            case NodeType.BuildingBlock:
                return iEb.i(-613164286);
            case NodeType.Cell:
                return iEb.i(-613165963);
            case NodeType.Comment:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return iEb.i(-613164183);
            case NodeType.Document:
                return iEb.i(-613164185);
            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
            case NodeType.FieldEnd:
                return iEb.i(-613164204);
            case NodeType.Footnote:
                // Any FootnoteType other than Footnote takes this branch.
                if (((Footnote)node).FootnoteType != FootnoteType.Footnote)
                {
                    return iEb.i(-613164224);
                }

                return iEb.i(-613164354);
            case NodeType.FormField:
                return iEb.i(-613164369);
            case NodeType.GlossaryDocument:
                return iEb.i(-613164386);
            case NodeType.GroupShape:
                return iEb.i(-613164410);

            case NodeType.HeaderFooter:
                switch (((ZenbeMex.HeaderFooter)node).HeaderFooterType)
                {
                    case HeaderFooterType.FooterEven:
                        return iEb.i(-613164312);
                    case HeaderFooterType.FooterFirst:
                        return iEb.i(-613164335);
                    case HeaderFooterType.FooterPrimary:
                        return iEb.i(-613164487);
                    case HeaderFooterType.HeaderEven:
                        return iEb.i(-613164500);
                    case HeaderFooterType.HeaderFirst:
                        return iEb.i(-613164523);
                    case HeaderFooterType.HeaderPrimary:
                        return iEb.i(-613164419);
                }

                // A HeaderFooterType with no case breaks out here and gets the fallback name at
                // the end, as does any NodeType without a case.
                break;
            case NodeType.Null:
                return iEb.i(-612992694);
            case NodeType.OfficeMath:
                return iEb.i(-613164448);
            case NodeType.Paragraph:
                return iEb.i(-613165993);
            case NodeType.Row:
                return iEb.i(-613165957);
            case NodeType.Run:
                return iEb.i(-613164472);
            case NodeType.Section:
                return iEb.i(-613166067);
            case NodeType.Shape:
                if (((ZenbeMex.Drawing.Shape)node).MarkupLanguage == ShapeMarkupLanguage.Vml)
                {
                    return iEb.i(-613166085);
                }

                return iEb.i(-613164478);
            case NodeType.SmartTag:
                return iEb.i(-613164629);
            case NodeType.SpecialChar:
                return iEb.i(-613164645);
            case NodeType.StructuredDocumentTag:
                return iEb.i(-613164669);
            case NodeType.System:
                return iEb.i(-612991438);
            case NodeType.Table:
                return iEb.i(-613131256);
        }

        return iEb.i(-613164575);
    }

    /// <summary>
    /// Bookmarks, comments and runs are described by name, id or text, block nodes by their
    /// position among same-typed siblings, shapes by their properties, and the remaining types by
    /// empty text.
    /// </summary>
    private static string GetNodeDetails(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.BookmarkEnd:
            {
                BookmarkEnd bookmarkEnd = (BookmarkEnd)node;
                return string.Format(iEb.i(-613164591), bookmarkEnd.Name);
            }

            case NodeType.BookmarkStart:
            {
                BookmarkStart bookmarkStart = (BookmarkStart)node;
                return string.Format(iEb.i(-613164591), bookmarkStart.Name);
            }

            case NodeType.Section:
            case NodeType.Table:
            case NodeType.Row:
            case NodeType.Cell:
            case NodeType.Paragraph:
                // The position is 1-based and formatted with the invariant culture, so its digits
                // do not depend on the thread's culture.
                return string.Format(iEb.i(-613070378), GetSiblingIndex(node).ToString(CultureInfo.InvariantCulture));

            case NodeType.Comment:
            {
                Comment comment = (Comment)node;
                return string.Format(iEb.i(-613164596), comment.Id, VO.z(comment.GetText(), 10));
            }

            case NodeType.Run:
                return string.Format(iEb.i(-613164591), VO.z(node.GetText(), 10));

            case NodeType.CommentRangeEnd:
            {
                CommentRangeEnd commentRangeEnd = (CommentRangeEnd)node;
                return string.Format(iEb.i(-613164752), commentRangeEnd.Id);
            }

            case NodeType.CommentRangeStart:
            {
                CommentRangeStart commentRangeStart = (CommentRangeStart)node;
                return string.Format(iEb.i(-613164752), commentRangeStart.Id);
            }

            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
            case NodeType.FieldEnd:
                return string.Empty;

            case NodeType.Footnote:
            case NodeType.FormField:
            case NodeType.OfficeMath:
                return string.Empty;
            case NodeType.GroupShape:
            case NodeType.Shape:
                // VML shapes are described by H() and Name; all other shapes are described by
                // Width and Height.
                if (((ZenbeMex.Drawing.ShapeBase)node).MarkupLanguage == ShapeMarkupLanguage.Vml)
                {
                    ZenbeMex.Drawing.ShapeBase shapeBase = (ZenbeMex.Drawing.ShapeBase)node;
                    return string.Format(iEb.i(-613164596), shapeBase.H(), shapeBase.Name);
                }

                {
                    ZenbeMex.Drawing.ShapeBase shapeBase = (ZenbeMex.Drawing.ShapeBase)node;
                    return string.Format(iEb.i(-613164754), shapeBase.Width, shapeBase.Height);
                }

            case NodeType.SpecialChar:
            {
                SpecialChar specialChar = (SpecialChar)node;
                string text = specialChar.GetText();
                // Only the first character of the text is used, split into its high and low bytes;
                // U+000C gives 0x00 and 0x0C, which are then passed to VO.W.
                byte[] array = new byte[2]
                {
                    (byte)(text[0] >> 8),
                    (byte)text[0]
                };
                return string.Format(iEb.i(-613164769), VO.W(array));
            }

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The count starts at 1 and adds one for each same-typed node met before target. With
    /// Paragraph, Table, Paragraph, the second Paragraph gives 2 because the Table is not counted.
    /// </summary>
    private static int GetSiblingIndex(Node target)
    {
        int num = 1;
        // The cast to object makes this a reference comparison, so any overloaded != operator on
        // Node is bypassed.
        for (Node node = target.f().g(); node != null && (object)node != target; node = node.n())
        {
            if (node.NodeType == target.NodeType)
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Any gla source is described by empty text, whatever its contents.
    /// </summary>
    private static string Describe(gla source)
    {
        return string.Empty;
    }

    private static string Describe(cla source)
    {
        return string.Empty;
    }
}
