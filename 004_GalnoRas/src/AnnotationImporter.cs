/*
 * Turns the comments of a Word document into text markup annotations, all placed in a single
 * version. BuildVersions calls the range matcher, which pairs each comment's start and end markers
 * by id and finds the comment with that id. For each pair, the first run between the markers picks
 * the annotation kind, and the layout helper gives the positions of both markers. The page walker
 * then collects one rectangle per text line between the markers and emits one annotation per page
 * that has any, copying author, date, text and replies from the comment. Progress and counts are
 * logged through the shared settings holder in the importer's culture.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;

/// <summary>
/// Implements creation of Word annotations
/// </summary>
internal sealed class AnnotationImporter
{
    /// <summary>
    /// Culture passed to every LocalizeWithCulture call, so all log messages use this importer's
    /// language.
    /// </summary>
    private readonly CultureInfo _locale;
    private readonly ICultureFormatter _formatter;
    /// <summary>
    /// Shared instance from GetInstance; here only its ProduceMsg is used, to log progress
    /// messages.
    /// </summary>
    private readonly DefaultSettingsHolder _dispatcher;

    public AnnotationImporter(CultureInfo locale)
    {
        _locale = locale;
        _formatter = new MessageSource();
        _dispatcher = DefaultSettingsHolder.GetInstance();
    }

    /// <summary>
    /// Every imported annotation goes into a single AddVersion call, so all comments end up in one
    /// version.
    /// </summary>
    internal VersionsList BuildVersions(ZenbeMex.Document zaldeTorocument)
    {
        List<AnnotationBase> annotations = new List<AnnotationBase>();
        annotations.AddRange(TryCreateCommentsFromWordDocument(zaldeTorocument));
        var versionsList = new VersionsList();
        versionsList.AddVersion(annotations);
        return versionsList;
    }

    private List<AnnotationBase> TryCreateCommentsFromWordDocument(ZenbeMex.Document zaldeTorocument)
    {
        // The second argument makes each query deep, so markers and comments anywhere in the tree
        // are found. The nested loops below compare every start with every end and every comment,
        // so the work grows with the product of the three counts.
        ZenbeMex.NodeCollection childNodesRangeStart = zaldeTorocument.GetChildNodes(ZenbeMex.NodeType.CommentRangeStart, true);
        ZenbeMex.NodeCollection childNodesRangeEnd = zaldeTorocument.GetChildNodes(ZenbeMex.NodeType.CommentRangeEnd, true);
        var childNodes = zaldeTorocument.GetChildNodes(ZenbeMex.NodeType.Comment, true);

        List<AnnotationBase> annotations = new List<AnnotationBase>();
        AnnotationContext helper = new AnnotationContext(zaldeTorocument);
        foreach (ZenbeMex.CommentRangeStart rangeStart in childNodesRangeStart)
        {
            foreach (ZenbeMex.CommentRangeEnd rangeEnd in childNodesRangeEnd)
            {
                if (rangeStart.Id == rangeEnd.Id)
                {
                    foreach (ZenbeMex.Comment comment in childNodes)
                    {
                        if (comment.Id != rangeStart.Id)
                        {
                            continue;
                        }

                        // A matching comment with a non-null Ancestor is not imported, and the
                        // search for this marker pair stops there.
                        if (comment.Ancestor != null)
                        {
                            break;
                        }

                        // Only the first comment whose id matches is used; the break ends the
                        // search for this pair.
                        annotations.AddRange(CreateCommentFromWordDocument(rangeStart, rangeEnd, comment, helper));
                        break;
                    }
                }
            }
        }

        // Both messages are logged once, after all pairs are done, even when no annotation was
        // found.
        _dispatcher.ProduceMsg(_formatter.LocalizeWithCulture("EXTRACTED.SUCCESSFULLY", _locale), LogLevel2.Info, null);
        _dispatcher.ProduceMsg(string.Format("{0} - {1}", _formatter.LocalizeWithCulture("ANNOTATIONS.IMPORTED", _locale), annotations.Count), LogLevel2.Info, null);
        return annotations;
    }

    private List<AnnotationBase> CreateCommentFromWordDocument(
        ZenbeMex.CommentRangeStart start, ZenbeMex.CommentRangeEnd end, ZenbeMex.Comment comment, AnnotationContext helper)
    {
        // Walks siblings from the start marker until it reaches a Run, the end marker, or the end
        // of the sibling list. The node left over is a Run only when one was found; otherwise
        // GetPosition later receives null and picks a highlight.
        ZenbeMex.Node node = start.NextSibling;
        while (node != end && node != null)
        {
            if (node is ZenbeMex.Run)
            {
                break;
            }

            node = node.NextSibling;
        }

        List<System.Drawing.RectangleF> points = new List<System.Drawing.RectangleF>();
        // Layout entities of the two markers; the first start entry and the first or last end
        // entry give the pages, lines and X positions where the span begins and ends.
        LayoutEntityList<LayoutEntity> startRows = helper.GetByNodeId(start);
        LayoutEntityList<LayoutEntity> endRows = helper.GetByNodeId(end);
        return CreateCommentFromWordDocument(comment, helper, startRows, endRows, points, node);
    }

    private List<AnnotationBase> CreateCommentFromWordDocument(
        ZenbeMex.Comment comment, AnnotationContext helper,
        LayoutEntityList<LayoutEntity> startRows,
        LayoutEntityList<LayoutEntity> endRows,
        List<System.Drawing.RectangleF> points, ZenbeMex.Node node)
    {
        // Parents of the marker entities are their lines; each line below is compared by reference
        // with these two to spot where the span starts and stops.
        LayoutEntity startEntity = startRows.First().Parent;
        LayoutEntity endEntity = endRows.Last().Parent;

        List<AnnotationBase> annotations = new List<AnnotationBase>();
        bool isPointFound = false;
        bool isEnd = false;
        // PageIndex is one-based while Pages is indexed from zero: a span from page 2 to page 3
        // runs i through 1 and 2.
        for (int i = startRows.First().PageIndex - 1; i < endRows.First().PageIndex; i++)
        {
            var layoutEntity = helper.Pages[i];
            System.Drawing.RectangleF rectangleY = layoutEntity.Rectangle;
            // Page height used to flip Y so it counts from the page bottom: with height 842 and a
            // line at Y 100, the stored Y is 742.
            float maxY = rectangleY.Height;

            foreach (LayoutEntity lineEntity in layoutEntity.GetChildEntities(ZenbeMex.Layout.LayoutEntityType.Line, true))
            {
                // Lines in headers or footers, and lines whose text is only a carriage return or
                // empty, get no rectangle.
                if (lineEntity.Parent.Type == ZenbeMex.Layout.LayoutEntityType.HeaderFooter ||
                    lineEntity.Text == "\r" || lineEntity.Text == "")
                {
                    continue;
                }

                // On the start line the rectangle begins at the start marker's X. If the end is on
                // another line, it runs to the right edge of the line's last span; if on the same
                // line, it stops at the end marker's X and the whole walk ends.
                if (!isPointFound && lineEntity == startEntity)
                {
                    isPointFound = true;
                    if (lineEntity != endEntity)
                    {
                        NewMethod(points,
                            startRows.First().Rectangle.X,
                            maxY - lineEntity.Rectangle.Y,
                            lineEntity.GetChildEntities(ZenbeMex.Layout.LayoutEntityType.Span, false).Last().Rectangle.Right,
                            lineEntity.Rectangle.Height);
                        continue;
                    }
                    else
                    {
                        NewMethod(points, startRows.First().Rectangle.X, maxY - lineEntity.Rectangle.Y, endRows.First().Rectangle.X,
                            lineEntity.Rectangle.Height);
                        isEnd = true;
                        break;
                    }
                }

                // Lines after the start: a middle line is covered from its first span to its last
                // span; the end line from its first span's left edge to the end marker's X.
                if (isPointFound)
                {
                    if (lineEntity == endEntity)
                    {
                        NewMethod(points,
                            lineEntity.GetChildEntities(ZenbeMex.Layout.LayoutEntityType.Span, false).First().Rectangle.Left, maxY - lineEntity.Rectangle.Y,
                            endRows.First().Rectangle.X,
                            lineEntity.Rectangle.Height);
                        isEnd = true;
                        break;
                    }
                    else
                    {
                        NewMethod(points,
                            lineEntity.GetChildEntities(ZenbeMex.Layout.LayoutEntityType.Span, false).First().Rectangle.X, maxY - lineEntity.Rectangle.Y,
                            lineEntity.GetChildEntities(ZenbeMex.Layout.LayoutEntityType.Span, false).Last().Rectangle.Right,
                            lineEntity.Rectangle.Height);
                    }
                }
            }

            // Each page that got at least one rectangle yields one annotation; the list is cleared
            // so the next page starts empty.
            if (points.Count > 0)
            {
                var annotation = CreateCommentFromWordDocument(comment, node, points, i, maxY);
                _dispatcher.ProduceMsg(string.Format("{0} - {1}", _formatter.LocalizeWithCulture("ANNOTATION.IMPORTED", _locale), annotation.Type), LogLevel2.Info, null);
                annotations.Add(annotation);
                points.Clear();
            }

            // Stops after the page holding the end line, so later pages are not scanned.
            if (isEnd)
            {
                break;
            }
        }

        return annotations;
    }

    /// <summary>
    /// Builds a rectangle from a left and right X: start 72 and end 300 give X 72 and width 228 at
    /// the given Y and height.
    /// </summary>
    private static void NewMethod(System.Collections.Generic.List<System.Drawing.RectangleF> add, float start, float maxY, float end, float height)
    {
            add.Add(new System.Drawing.RectangleF(start, maxY, end - start, height));
    }

    private AnnotationBase CreateCommentFromWordDocument(ZenbeMex.Comment comment, ZenbeMex.Node node, List<System.Drawing.RectangleF> points, int i, float maxY)
    {
        AnnotationBase asset = GetPosition(node as ZenbeMex.Run);

        // The author name "Guest" leaves User null; any other name becomes a User, and replies
        // follow the same rule.
        asset.User = comment.Author == "Guest" ? null : new User { Name = comment.Author };
        asset.CreatedOn = comment.DateTime;
        asset.Message = comment.GetText().Trim();

        if(comment.Replies != null)
        {
            foreach (ZenbeMex.Comment reply in comment.Replies)
            {
                asset.Replies.Add(new Reply
                {
                    Comment = reply.GetText().Trim(), RepliedOn = reply.DateTime,
                    User = reply.Author == "Guest" ? null : new User { Name = reply.Author }
                });
            }
        }

        // Only a Run node gives an opacity: its font color alpha scaled to 0..1, so A = 128 gives
        // about 0.502.
        if(asset is IOpacity && node is ZenbeMex.Run)
        {
            ((IOpacity)asset).Opacity = ((ZenbeMex.Run)node).Font.Color.A / 255.0;
        }
        // PageNumber gets the zero-based page index used in the loop; Points come from this page's
        // rectangles, reordered by PointGeometry.SortQuadPoints.
        asset.PageNumber = i;
        ((IPoints)asset).Points = PointGeometry.SortQuadPoints(points);

        return asset;
    }

    /// <summary>
    /// Picks the kind from the run's font, checked in order: no run gives a highlight,
    /// strikethrough a strikeout, single or thick underline an underline, a black highlight or a
    /// highlight color named as shown a redaction, and anything else a highlight.
    /// </summary>
    private AnnotationBase GetPosition(ZenbeMex.Run node)
    {
        if (node == null)
        {
            return new HighlightAnnotation() { Type = AnnotationType.TextHighlight };
        }

        if (((ZenbeMex.Inline)node).Font.StrikeThrough)
        {
            return new StrikeoutAnnotation() { Type = AnnotationType.TextStrikeout };
        }
        else if (((ZenbeMex.Inline)node).Font.Underline == ZenbeMex.Underline.Single || ((ZenbeMex.Inline)node).Font.Underline == ZenbeMex.Underline.Thick)
        {
            return new UnderlineAnnotation() { Type = AnnotationType.TextUnderline };
        }
        else if (((ZenbeMex.Inline)node).Font.HighlightColor == System.Drawing.Color.Black || ((ZenbeMex.Inline)node).Font.HighlightColor.Name == "ff000000")
        {
            return new TextRedactionAnnotation { Type = AnnotationType.TextRedaction };
        }

        return new HighlightAnnotation() { Type = AnnotationType.TextHighlight };
    }

}
