/*
 * Attaches a descriptive comment, created in the tracked document, to a node reported as inserted,
 * deleted or modified, but only when the options ask for High detalisation. AnnotateChange is the
 * single public entry. It runs the Comment/OfficeMath, Run and Cell checks, then one check per
 * container or shape type, and each check hands off to an Annotate method that builds the text,
 * passes the comment through StyleApplier2.bksh and places it. Placement relies on shared tree
 * helpers: FindParentParagraph walks up to the nearest paragraph, FindShapeChild finds the node
 * directly under an enclosing shape, and GetAnchorParagraph combines them to pick the paragraph
 * holding that shape. Missing body, row, cell or paragraph containers are created in the tracked
 * document before a comment is added.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using GalnoRas.Comparison.Options;

/// <summary>
/// Adds a review comment beside each changed node when DetalisationLevel is High. Every comment is
/// created with trackedDocument as its owner, so the nodes passed in must belong to that document.
/// ZenbeMex only inserts a node into the document that owns it.
/// </summary>
internal sealed class ChangeCommentWriter
{
    /// <summary>
    /// Read for DetalisationLevel and handed to every StyleApplier2 created here.
    /// </summary>
    private readonly CompareOptions comparisonOptions;
    /// <summary>
    /// Also owns the filler containers (Body, Row, Cell, Paragraph) built when a target has none to
    /// hold the comment.
    /// </summary>
    private readonly Document trackedDocument;

    public ChangeCommentWriter(CompareOptions comparisonOptions, Document trackedDocument)
    {
        this.comparisonOptions = comparisonOptions;
        this.trackedDocument = trackedDocument;
    }

    public void AnnotateChange(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        // Any other level returns without change. The checks are independent ifs, not else-ifs, so
        // a node whose type passes more than one of them is annotated once per matching check.
        if (comparisonOptions.DetalisationLevel == DetalisationLevel.High)
        {
            this.AnnotateInlineNode(node, changeType, trackedChangeStyle, users, username);

            if (node is Row)
            {
                AnnotateRow(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is Table)
            {
                AnnotateTable(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is Section)
            {
                this.AnnotateSection(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is Paragraph)
            {
                AnnotateParagraph(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is Shape)
            {
                AnnotateShape(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is StructuredDocumentTag)
            {
                AnnotateStructuredDocumentTag(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is HeaderFooter)
            {
                AnnotateHeaderFooter(node, changeType, trackedChangeStyle, users, username);
            }

            if (node is GroupShape)
            {
                AnnotateGroupShape(node, changeType, trackedChangeStyle, users, username);
            }
        }
    }

    /// <summary>
    /// Groups the checks for leaf-level nodes; Comment and OfficeMath share one handler that picks
    /// its wording by type.
    /// </summary>
    private void AnnotateInlineNode(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        if (node is Comment || node is OfficeMath)
        {
            AnnotateCommentOrMath(node, changeType, trackedChangeStyle, users, username);
        }

        if (node is Run)
        {
            AnnotateRun(node, changeType, trackedChangeStyle, users, username);
        }

        if (node is Cell)
        {
            AnnotateCell(node, changeType, trackedChangeStyle, users, username);
        }
    }

    /// <summary>
    /// Builds, but does not place, a comment for the container annotators. Inserted uses the single
    /// username; Deleted and Modified both say "deleted" and list users joined by ", ", so users
    /// [A, B] with "Row" gives "Row was deleted by (A, B)". Any other change type leaves the text
    /// unset, yet the comment is still styled and returned.
    /// </summary>
    private Comment CreateComment(ChangeType changeType, StyleSettings style,
        List<String> users, string username, string nodeType)
    {
        StyleApplier2 styleService = new StyleApplier2(comparisonOptions);
        Comment comment = new Comment(trackedDocument);
        if (changeType == ChangeType.Inserted)
        {
            comment.SetText(nodeType + " was inserted by (" + username + ")");
        }
        else if (changeType == ChangeType.Deleted || changeType == ChangeType.Modified)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int index = 0;
            // users must be non-null on this path, since foreach over a null list throws
            // NullReferenceException.
            foreach (string usr in users)
            {
                if (index != 0)
                {
                    sb.Append(", ");
                }

                sb.Append(usr);
                index++;
            }

            comment.SetText(nodeType + " was deleted by (" + sb + ")");
        }

        styleService.bksh(comment, style, changeType);
        return comment;
    }

    /// <summary>
    /// Puts the comment at the very start of the section's first paragraph. The section's first
    /// child is cast to Body, and each missing level (body, then paragraph) is created so the
    /// comment always has a paragraph to land in.
    /// </summary>
    private void AnnotateSection(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users, string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "Section");
        if (((Section)node).FirstChild == null)
        {
            ((Section)node).AppendChild(new Body(trackedDocument));
            ((Body)((Section)node).FirstChild).AppendChild(new Paragraph(trackedDocument));
            ((Body)((Section)node).FirstChild).FirstParagraph.AppendChild(comment);
        }
        else
        {
            if (((Body)((Section)node).FirstChild).FirstParagraph == null)
            {
                ((Body)((Section)node).FirstChild).AppendChild(new Paragraph(trackedDocument));
                ((Body)((Section)node).FirstChild).FirstParagraph.AppendChild(comment);
            }
            else
            {
                // An empty paragraph has no child to insert before, so AppendChild is used there;
                // otherwise inserting before the first child puts the comment ahead of existing
                // content.
                if (((Body)((Section)node).FirstChild).FirstParagraph.FirstChild == null)
                {
                    ((Body)((Section)node).FirstChild).FirstParagraph.AppendChild(comment);
                }
                else
                {
                    ((Body)((Section)node).FirstChild).FirstParagraph.InsertBefore(comment,
                        ((Body)((Section)node).FirstChild).FirstParagraph.FirstChild);
                }
            }
        }
    }

    /// <summary>
    /// Creates a first paragraph when the cell has none, then puts the comment ahead of that
    /// paragraph's first child, or appends it if the paragraph is empty.
    /// </summary>
    private void AnnotateCell(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users, string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "Cell");
        if (((Cell)node).FirstParagraph == null)
        {
            ((Cell)node).AppendChild(new Paragraph(trackedDocument));
        }

        if (((Cell)node).FirstParagraph.FirstChild != null)
        {
            ((Cell)node).FirstParagraph.InsertBefore(comment, ((Cell)node).FirstParagraph.FirstChild);
        }
        else
        {
            ((Cell)node).FirstParagraph.AppendChild(comment);
        }
    }

    /// <summary>
    /// Unlike the cell case, the comment is appended at the end of the first cell's first
    /// paragraph. FirstCell is used without a null check, so the row must already have a cell.
    /// </summary>
    private void AnnotateRow(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "Row");
        if (((Row)node).FirstCell.FirstParagraph != null)
        {
            ((Row)node).FirstCell.FirstParagraph.AppendChild(comment);
        }
        else
        {
            ((Row)node).FirstCell.AppendChild(new Paragraph(trackedDocument));
            ((Row)node).FirstCell.FirstParagraph.AppendChild(comment);
        }
    }

    /// <summary>
    /// A table nested inside a shape gets its comment at the end of the paragraph that anchors that
    /// shape; otherwise the comment goes at the end of the first paragraph of the first cell in the
    /// first row, creating that paragraph if needed.
    /// </summary>
    private void AnnotateTable(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "Table");
        if (FindShapeChild(node) != null)
        {
            GetAnchorParagraph(node).AppendChild(comment);
        }
        else
        {
            if (((Table)node).FirstRow.FirstCell.FirstParagraph != null)
            {
                ((Table)node).FirstRow.FirstCell.FirstParagraph.AppendChild(comment);
            }
            else
            {
                ((Table)node).FirstRow.FirstCell.AppendChild(new Paragraph(trackedDocument));
                ((Table)node).FirstRow.FirstCell.FirstParagraph.AppendChild(comment);
            }
        }
    }

    /// <summary>
    /// Places the comment at the start of the nearest paragraph above the group shape. Both
    /// FindParentParagraph calls are evaluated before the insert, so they return the same
    /// paragraph.
    /// </summary>
    private void AnnotateGroupShape(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users, string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "GroupShape");
        FindParentParagraph(node).InsertBefore(comment, FindParentParagraph(node).FirstChild);
    }

    /// <summary>
    /// Same pattern as the cell case: ensure a first paragraph, then put the comment before its
    /// first child, or append it when the paragraph is empty.
    /// </summary>
    private void AnnotateHeaderFooter(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users,
        string username)
    {
        Comment comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "HeaderFooter");
        if (((HeaderFooter)node).FirstParagraph == null)
        {
            ((HeaderFooter)node).AppendChild(new Paragraph(trackedDocument));
        }

        if (((HeaderFooter)node).FirstParagraph.FirstChild != null)
        {
            ((HeaderFooter)node).FirstParagraph.InsertBefore(comment,
                ((HeaderFooter)node).FirstParagraph.FirstChild);
        }
        else
        {
            ((HeaderFooter)node).FirstParagraph.AppendChild(comment);
        }
    }

    /// <summary>
    /// Runs are worded by their text. Line-break runs get a fixed message naming no user, runs
    /// containing HYPERLINK get no comment, and other runs name the user or users.
    /// </summary>
    private void AnnotateRun(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        StyleApplier2 styleService = new StyleApplier2(comparisonOptions);
        var hyperlink = false;
        var comment = new Comment(trackedDocument);
        if (changeType == ChangeType.Inserted)
        {
            InsertOthersInserted(node, comment, ref hyperlink, username);
        }
        else if (changeType == ChangeType.Deleted || changeType == ChangeType.Modified)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            var lineBreak = false;
            JoinUsers(ref lineBreak, sb, users, username);
            SetDeletedRunText(node, comment, ref hyperlink, ref lineBreak, username, sb);
        }

        // The hyperlink flag is set only for runs whose text contains HYPERLINK; such a comment is
        // neither styled nor inserted, so it never enters the document.
        if (!hyperlink)
        {
            styleService.bksh(comment, trackedChangeStyle, changeType);
            InsertRunComment(node, comment);
        }
    }

    /// <summary>
    /// A run inside a shape gets its comment appended to the paragraph anchoring the shape;
    /// otherwise the comment sits immediately before the run in the run's own parent.
    /// </summary>
    private static void InsertRunComment(Node node, Comment comment)
    {
        if (FindShapeChild(node) != null)
        {
            GetAnchorParagraph(node).AppendChild(comment);
        }
        else
        {
            node.ParentNode.InsertBefore(comment, node);
        }
    }

    /// <summary>
    /// Fills sb with users joined by ", ". When users is null but username is set, lineBreak is set
    /// true only to signal SetDeletedRunText to name username instead. If both are null, sb stays
    /// empty and the text reads "Run was deleted by ()".
    /// </summary>
    private static void JoinUsers(ref Boolean lineBreak, System.Text.StringBuilder sb, List<String> users, string username)
    {
        if (users != null)
        {
            int index = 0;
            string user;
            foreach (string usr in users)
            {
                user = usr;

                if (index != 0)
                {
                    sb.Append(", ");
                }

                sb.Append(user);
                index++;
            }
        }
        else if (username != null)
        {
            lineBreak = true;
        }
    }

    /// <summary>
    /// Tests run text in priority order. A carriage return or character 0x0B gives the line-break
    /// message and returns before the HYPERLINK test, so a run holding both is still commented. A
    /// node that is not a Run gets no text at all.
    /// </summary>
    private static void SetDeletedRunText(Node node, Comment comment, ref Boolean hyperlink, ref Boolean lineBreak, string username,
        System.Text.StringBuilder sb)
    {
        Run run = node as Run;
        if (run != null)
        {
            if (run.Text.Contains("\r") || run.Text.Contains(char.ToString((Char)(0x0B))))
            {
                comment.SetText("Line break was deleted.");
                return;
            }
        }

        Run deletedRun = node as Run;
        if (deletedRun != null)
        {
            if (deletedRun.Text.Contains("HYPERLINK"))
            {
                hyperlink = true;
                return;
            }

            if (lineBreak)
            {
                comment.SetText("Run was deleted by (" + username + ")");
            }
            else
            {
                comment.SetText("Run was deleted by (" + sb + ")");
            }
        }
    }

    /// <summary>
    /// Mirror of SetDeletedRunText for inserted runs, always naming the single username; the same
    /// line-break-before-hyperlink order applies.
    /// </summary>
    private static void InsertOthersInserted(Node node, Comment comment, ref Boolean hyperlink, string username)
    {
        Run run = node as Run;
        if (run != null)
        {
            if (run.Text.Contains("\r") || run.Text.Contains(char.ToString((Char)(0x0B))))
            {
                comment.SetText("Line break was inserted.");
                return;
            }
        }

        Run insertedRun = node as Run;
        if (insertedRun != null)
        {
            if (insertedRun.Text.Contains("HYPERLINK"))
            {
                hyperlink = true;
                return;
            }

            comment.SetText("Run was inserted by (" + username + ")");
        }
    }

    /// <summary>
    /// Inserted names username, while Deleted and Modified list users through
    /// SetDeletedCommentText. The comment is inserted directly before the node in its parent, so
    /// the node must have a parent.
    /// </summary>
    private void AnnotateCommentOrMath(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users, string username)
    {
        StyleApplier2 styleService = new StyleApplier2(comparisonOptions);
        Comment comment = new Comment(trackedDocument);
        if (changeType == ChangeType.Inserted)
        {
            if (node is Comment)
            {
                comment.SetText("Comment was inserted by (" + username + ")");
            }
            else if (node is OfficeMath)
            {
                comment.SetText("OfficeMath was inserted by (" + username + ")");
            }
        }
        else if (changeType == ChangeType.Deleted || changeType == ChangeType.Modified)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int index = 0;
            foreach (string usr in users)
            {
                if (index != 0)
                {
                    sb.Append(", ");
                }

                sb.Append(usr);
                index++;
            }

            SetDeletedCommentText(node, comment, sb);
        }

        styleService.bksh(comment, trackedChangeStyle, changeType);
        node.ParentNode.InsertBefore(comment, node);
    }

    /// <summary>
    /// Only Comment and OfficeMath get text; any other node type leaves the comment empty.
    /// </summary>
    private static void SetDeletedCommentText(Node node, Comment comment, System.Text.StringBuilder sb)
    {
        if (node is Comment)
        {
            comment.SetText("Comment was deleted by (" + sb + ")");
        }
        else if (node is OfficeMath)
        {
            comment.SetText("OfficeMath was deleted by (" + sb + ")");
        }
    }

    /// <summary>
    /// The comment is attached to the tag's parent container before its text is set. The three
    /// Append helpers each test the parent's type, and a parent that none of them handles leaves
    /// the comment unattached.
    /// </summary>
    private void AnnotateStructuredDocumentTag(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        Node tempNode;
        Comment comment;
        StyleApplier2 styleService = new StyleApplier2(comparisonOptions);
        comment = new Comment(trackedDocument);
        tempNode = ((StructuredDocumentTag)node).ParentNode;

        this.AppendToStoryContainer(tempNode, comment);
        this.AppendToTableContainer(tempNode, comment);
        this.AppendToInlineContainer(tempNode, comment);
        if (changeType == ChangeType.Inserted)
        {
            comment.SetText("StructuredDocumentTag was inserted by (" + username + ")");
        }
        else if (changeType == ChangeType.Deleted || changeType == ChangeType.Modified)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int index = 0;
            foreach (string usr in users)
            {
                if (index != 0)
                {
                    sb.Append(", ");
                }

                // Each name gets a trailing space as well as the ", " separator, so users [A, B]
                // yields "StructuredDocumentTag was deleted by (A , B )".
                sb.Append(usr + " ");
                index++;
            }

            comment.SetText("StructuredDocumentTag was deleted by (" + sb + ")");
        }

        styleService.bksh(comment, trackedChangeStyle, changeType);
    }

    /// <summary>
    /// Handles Cell, Comment, Shape and OfficeMath parents. The first three get any missing first
    /// paragraph created and the comment appended to it. OfficeMath gets no paragraph of its own,
    /// so the comment goes at the end of the nearest paragraph above it, or nowhere if none exists.
    /// </summary>
    private void AppendToInlineContainer(Node node, Comment comment)
    {
        Cell cell = node as Cell;
        if (cell != null)
        {
            if (cell.FirstParagraph == null)
            {
                cell.AppendChild(new Paragraph(trackedDocument));
            }

            cell.FirstParagraph.AppendChild(comment);
        }

        var cmnt = node as Comment;
        if (cmnt != null)
        {
            if (cmnt.FirstParagraph == null)
            {
                cmnt.AppendChild(new Paragraph(trackedDocument));
            }

            cmnt.FirstParagraph.AppendChild(comment);
        }

        if (node is Shape)
        {
            var shape = node as Shape;
            if (shape.FirstParagraph == null)
            {
                shape.AppendChild(new Paragraph(trackedDocument));
            }

            shape.FirstParagraph.AppendChild(comment);
        }

        if (node is OfficeMath)
        {
            var office = node as OfficeMath;
            if (FindParentParagraph(office) != null)
            {
                FindParentParagraph(office).AppendChild(comment);
            }
        }
    }

    /// <summary>
    /// Builds any missing first row, first cell and first paragraph in that order, so the final
    /// append cannot reach a null level. A Row parent gets the same treatment from its first cell
    /// down.
    /// </summary>
    private void AppendToTableContainer(Node node, Comment comment)
    {
        Table table = node as Table;
        if (table != null)
        {
            if (table.FirstRow == null)
            {
                table.AppendChild(new Row(trackedDocument));
            }

            if (table.FirstRow.FirstCell == null)
            {
                table.FirstRow.AppendChild(new Cell(trackedDocument));
            }

            if (table.FirstRow.FirstCell.FirstParagraph == null)
            {
                table.FirstRow.FirstCell.AppendChild(new Paragraph(trackedDocument));
            }

            table.FirstRow.FirstCell.FirstParagraph.AppendChild(comment);
        }

        Row row = node as Row;
        if (row != null)
        {
            if (row.FirstCell == null)
            {
                row.AppendChild(new Cell(trackedDocument));
            }

            if (row.FirstCell.FirstParagraph == null)
            {
                row.FirstCell.AppendChild(new Paragraph(trackedDocument));
            }

            row.FirstCell.FirstParagraph.AppendChild(comment);
        }
    }

    /// <summary>
    /// Section uses its Body property rather than FirstChild, and each matched case returns, so at
    /// most one branch runs. A Paragraph parent needs no filler and gets the comment appended
    /// directly.
    /// </summary>
    private void AppendToStoryContainer(Node node, Comment comment)
    {
        Section section = node as Section;
        if (section != null)
        {
            if (section.Body.FirstParagraph == null)
            {
                section.Body.AppendChild(new Paragraph(trackedDocument));
            }

            section.Body.FirstParagraph.AppendChild(comment);
            return;
        }

        Body body = node as Body;
        if (body != null)
        {
            if (body.FirstParagraph == null)
            {
                body.AppendChild(new Paragraph(trackedDocument));
            }

            body.FirstParagraph.AppendChild(comment);
            return;
        }

        HeaderFooter header = node as HeaderFooter;
        if (header != null)
        {
            if (header.FirstParagraph == null)
            {
                header.AppendChild(new Paragraph(trackedDocument));
            }

            header.FirstParagraph.AppendChild(comment);
            return;
        }

        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            paragraph.AppendChild(comment);
        }
    }

    /// <summary>
    /// Walks upward from the node's parent and returns the first ancestor that is a Paragraph; the
    /// node itself is never returned. It returns null when the walk reaches the Document without
    /// finding a paragraph. For example, a Run inside Paragraph inside Body gives that Paragraph.
    /// </summary>
    private static Paragraph FindParentParagraph(Node node)
    {
        Paragraph result = null;
        while (!(node is Document))
        {
            Paragraph parent = node.ParentNode as Paragraph;
            if (parent != null)
            {
                result = parent;
            }

            if (result != null)
            {
                break;
            }

            node = node.ParentNode;
        }

        if (result != null)
        {
            return result;
        }

        return null;
    }

    /// <summary>
    /// For a node inside a shape, returns the paragraph that contains the innermost enclosing
    /// shape, found upward from the shape's direct child. For a node in no shape, it returns the
    /// node itself when that node is a Paragraph, otherwise null.
    /// </summary>
    private static Paragraph GetAnchorParagraph(Node node)
    {
        if (node is Document)
        {
            return null;
        }

        Node shapeChild = FindShapeChild(node);
        if (shapeChild != null)
        {
            node = FindParentParagraph(shapeChild);
        }

        return node as Paragraph;
    }

    /// <summary>
    /// Checks the node and then each ancestor, returning the first one whose parent is a Shape or
    /// GroupShape, which is the child directly under the nearest enclosing shape. It returns null
    /// when the Document is reached first, and callers treat a non-null result as meaning the node
    /// is inside a shape.
    /// </summary>
    private static Node FindShapeChild(Node node)
    {
        while (!(node is Document))
        {
            if (node.ParentNode is GroupShape || node.ParentNode is Shape)
            {
                return node;
            }

            node = node.ParentNode;
        }

        return null;
    }

    /// <summary>
    /// Inserted goes to InsertParServie with username; Modified and Deleted share
    /// InsertOthersParServie with the users list. Other change types match no case, and the created
    /// comment is never added.
    /// </summary>
    private void AnnotateParagraph(Node node, ChangeType changeType, StyleSettings trackedChangeStyle,
        List<String> users, string username)
    {
        StyleApplier2 styleService = new StyleApplier2(comparisonOptions);
        var comment = new Comment(trackedDocument);
        switch (changeType)
        {
            case ChangeType.Inserted:
                InsertParServie(node, changeType, comment, styleService, trackedChangeStyle, username);
                break;
            case ChangeType.Modified:
                InsertOthersParServie(node, changeType, comment, styleService, trackedChangeStyle, users);
                break;
            case ChangeType.Deleted:
                InsertOthersParServie(node, changeType, comment, styleService, trackedChangeStyle, users);
                break;
        }
    }

    private static void InsertParServie(Node node, ChangeType changeType, Comment comment, StyleApplier2 styleService,
        StyleSettings trackedChangeStyle, string username)
    {
        Paragraph par = node as Paragraph;

        if (par != null)
        {
            // Counts only direct children, since deep is false. The paragraph is treated as a line
            // break only when it has no direct children at all, whether it is judged by empty text
            // or by zero runs.
            if ((par.GetText() == "" && par.GetChildNodes(NodeType.Any, false).Count == 0)
                || (par.Runs.Count == 0 && par.GetChildNodes(NodeType.Any, false).Count == 0))
            {
                comment.SetText("Line break was inserted.");
                styleService.bksh(comment, trackedChangeStyle, changeType);
                par.AppendChild(comment);
                return;
            }
        }

        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            comment.SetText("Paragraph was inserted by (" + username + ")");
            styleService.bksh(comment, trackedChangeStyle, changeType);
            // Inside a shape the comment goes to the end of the anchoring paragraph; otherwise it
            // goes to the start of this paragraph.
            if (FindShapeChild(paragraph) != null)
            {
                GetAnchorParagraph(paragraph).AppendChild(comment);
            }
            else
            {
                if (paragraph.FirstChild != null)
                {
                    paragraph.InsertBefore(comment, paragraph.FirstChild);
                }
                else
                {
                    paragraph.AppendChild(comment);
                }
            }
        }
    }

    private static void InsertOthersParServie(Node node, ChangeType changeType, Comment comment, StyleApplier2 styleService,
        StyleSettings trackedChangeStyle, List<String> users)
    {
        Paragraph par = node as Paragraph;

        if (par != null)
        {
            // Looser than the inserted case: empty text or zero runs is enough, even when other
            // children are present. This branch appends the comment without passing it to bksh,
            // unlike the branch below.
            if (par.GetText() == "" || par.Runs.Count == 0)
            {
                comment.SetText("Line break was deleted.");
                par.AppendChild(comment);
                return;
            }
        }

        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int index = 0;
            foreach (String usr in users)
            {
                if (index != 0)
                {
                    sb.Append(", ");
                }

                // Uses the same trailing-space joining as the structured document tag case, so
                // users [A] gives "Paragraph was deleted by (A )".
                sb.Append(usr + " ");
                index++;
            }

            comment.SetText("Paragraph was deleted by (" + sb + ")");
            styleService.bksh(comment, trackedChangeStyle, changeType);
            if (FindShapeChild(paragraph) != null)
            {
                GetAnchorParagraph(paragraph).AppendChild(comment);
            }
            else
            {
                if (paragraph.FirstChild != null)
                {
                    paragraph.InsertBefore(comment, paragraph.FirstChild);
                }
                else
                {
                    paragraph.AppendChild(comment);
                }
            }
        }
    }

    /// <summary>
    /// Appends the comment at the end of the nearest paragraph above the shape; CreateComment has
    /// already set and styled its text.
    /// </summary>
    private void AnnotateShape(Node node, ChangeType changeType, StyleSettings trackedChangeStyle, List<String> users, string username)
    {
        var comment = this.CreateComment(changeType, trackedChangeStyle, users, username, "Shape");
        FindParentParagraph(node).AppendChild(comment);
    }
}
