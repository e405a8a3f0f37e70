/*
 * Runs a regular expression over a paragraph's text and returns the child nodes covering each
 * non-empty match, splitting runs so that match boundaries fall on node boundaries. A TextCursor2
 * tracks both the text offset where the next search starts and the index of the current child
 * node. SkipToMatch walks the nodes up to a match start, and CollectMatchNodes gathers them up to
 * its end. Both re-read the child list at every step, because splitting inserts new runs. The
 * paragraph text is read once, in the constructor.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex;

/// <summary>
/// Finds regular expression matches in a paragraph and isolates the matching runs
/// </summary>
internal sealed class ParagraphRegexMatcher
{
    private ZenbeMex.Paragraph paragraph;
    private string text;

    internal ParagraphRegexMatcher(ZenbeMex.Paragraph paragraph)
    {
        SetParagraph(paragraph);
        SetText(Paragraph().GetText());
    }

    public ZenbeMex.Paragraph Paragraph()
    {
        return paragraph;
    }

    private void SetParagraph(ZenbeMex.Paragraph value)
    {
        paragraph = value;
    }

    public string Text()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Returns the nodes covered by the matches of the expression
    /// </summary>
    public List<Node> FindMatches(Regex regex)
    {
        var nodes = new List<Node>();
        // Null or empty text, or text with no match, gives an empty list.
        if (!string.IsNullOrEmpty(Text()))
        {
            if (regex.IsMatch(Text()))
            {
                CollectMatches(regex, nodes);
            }
        }
        return nodes;
    }

    private void CollectMatches(Regex regex, List<Node> nodes)
    {
        Match match = null;
        var cursor = new TextCursor2(Text());
        do
        {
            // The search runs on the text after the cursor offset, so match.Index is relative to
            // that remainder, just as the new builder starts empty for each match.
            match = regex.Match(cursor.GetRemainder());
            // Empty matches cover no nodes, so the search moves on to the next non-empty match.
            while (match != null && match.Success && match.Length == 0)
            {
                match = match.NextMatch();
            }
            if (match != null && match.Success)
            {
                var builder = new RedactionTextBuilder();
                SkipToMatch(match, builder, cursor);
                nodes.AddRange(CollectMatchNodes(match, builder, cursor));
                // The builder holds all text consumed for this match, so adding its length moves
                // the next search past it.
                cursor.SetOffset(cursor.GetOffset() + builder.Length());
            }
        }
        while (match != null && match.Success);
    }

    private void SkipToMatch(Match match, RedactionTextBuilder builder, TextCursor2 cursor)
    {
        // Nodes before the match are consumed whole. A run that straddles the match start is split
        // there, and split again at the match length when the match also ends inside it.
        while (builder.Length() < match.Index)
        {
            Node[] children = Paragraph().GetChildNodes(NodeType.Any, false).ToArray();
            var run = children[cursor.GetPosition()] as Run;
            if (run != null)
            {
                string runText = run.GetText();
                // Take the run "Hello world" and the match "world" at index 6 with an empty
                // builder. splitAt is 6, "Hello " is appended, and the tail "world" becomes the
                // next child.
                if (runText.Length > match.Index - builder.Length())
                {
                    int splitAt = match.Index - builder.Length();
                    Run[] parts = SplitRun(run, splitAt);
                    if (runText.Length - splitAt > match.Length)
                    {
                        SplitRun(parts[1], match.Length);
                    }
                    runText = runText.Substring(0, splitAt);
                }
                builder.Append(runText);
            }
            else
            {
                // Nodes that are not runs contribute their whole text.
                builder.Append(children[cursor.GetPosition()].GetText());
            }
            cursor.Advance();
        }
    }

    private List<Node> CollectMatchNodes(Match match, RedactionTextBuilder builder, TextCursor2 cursor)
    {
        var result = new List<Node>();
        var matched = new RedactionTextBuilder();
        while (builder.Length() < match.Index + match.Length)
        {
            Node[] children = Paragraph().GetChildNodes(NodeType.Any, false).ToArray();
            string nodeText = children[cursor.GetPosition()].GetText();
            builder.Append(nodeText);
            // A node reaching past the match is treated as a run and split, and only its leading
            // part joins the result. The extra Advance steps over the inserted tail. A match of
            // length 5 over the node "world!" keeps "world" and leaves "!".
            if (nodeText.Length + matched.Length() > match.Length)
            {
                Run[] parts = SplitRun(children[cursor.GetPosition()] as Run, match.Length - matched.Length());
                cursor.Advance();
                result.Add(parts[0]);
                matched.Append(parts[0].Text);
            }
            else
            {
                result.Add(children[cursor.GetPosition()]);
                matched.Append(nodeText);
            }
            cursor.Advance();
        }
        return result;
    }

    /// <summary>
    /// Splits the run at the given position and returns both halves
    /// </summary>
    internal static Run[] SplitRun(Run run, int position)
    {
        // The tail is a clone of the run holding the text from position onward, and it is inserted
        // right after the original, which keeps the first position characters. Splitting "abcdef"
        // at 2 gives "ab" and "cdef".
        var tail = (Run)run.Clone(true);
        tail.Text = run.Text.Substring(position);
        run.Text = run.Text.Substring(0, position);
        run.ParentNode.InsertAfter(tail, run);
        return new[] { run, tail };
    }
}
