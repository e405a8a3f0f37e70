/*
 * Merges the nodes of a run sequence while trimming whitespace and normalizing control characters.
 * MergeNodes is called once per node. Runs lose leading whitespace until the first content
 * appears, runs ending in whitespace are collected in parts, and tabs and character 11 may become
 * spaces. Inline shapes and other nodes count as content and restart the trailing collection;
 * special characters do the same but are dropped, while comments, footnotes and comment range
 * marks are dropped without affecting it. Apply, called once merging is done, cuts the collected
 * trailing whitespace and then processes the run that holds the first kept tab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class RunTrimmer : INodeMerger
{
    /// <summary>
    /// The run holding the first tab that was kept; after it is set, every further tab becomes a
    /// space.
    /// </summary>
    private Run run;
    private bool foundPart;
    private readonly bool insertLinebreaks;
    private readonly bool trimLeadingWhitespace;
    private readonly int runIndex;
    private readonly bool trimTrailingWhitespace;
    private readonly List<Run> parts = new List<Run>();
    /// <summary>
    /// Index within the first collected run where the trailing whitespace starts; -1 when none is
    /// pending.
    /// </summary>
    private int startIndex = -1;

    internal RunTrimmer(bool _insertLinebreaks, bool _trimLeadingWhitespace, int _runIndex, bool _trimTrailingWhitespace)
    {
        trimLeadingWhitespace = _trimLeadingWhitespace;
        insertLinebreaks = _insertLinebreaks;
        runIndex = _runIndex;
        trimTrailingWhitespace = _trimTrailingWhitespace;
    }

    Node INodeMerger.MergeNodes(Node currentNode, Node node, bool rev, INodeReplacer replacer)
    {
        var targetInline = currentNode as Inline;
        // Nodes inside a deleted inline are dropped.
        if (targetInline != null && targetInline.IsDeleted())
            return null;

        switch (node.NodeType)
        {
            case NodeType.Run:
            {
                var r = (Run)node;
                r = trimLeadingTrailing(r);
                checkForMatch(r);
                return r;
            }
            case NodeType.Shape:
            case NodeType.GroupShape:
            {
                // Floating shapes are dropped; inline ones are kept and count as content.
                if (!((ShapeBase)node).IsInline)
                    return null;
                resetTrimming();
                return node;
            }
            case NodeType.SpecialChar:
            {
                resetTrimming();
                return null;
            }
            case NodeType.Comment:
            case NodeType.Footnote:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
            {
                return null;
            }
            default:
            {
                resetTrimming();
                return node;
            }
        }
    }

    internal void Apply()
    {
        trimLeadingWhitespaces();
        trimTrailingWhitespaces();
    }

    private void trimLeadingWhitespaces()
    {
        for (int i = 0; i < parts.Count; i++)
        {
            Run run = parts[i];
            // The first collected run gets SetText over 0..startIndex, and later ones, which are
            // all whitespace, are removed; the first is removed too when its whitespace starts at
            // 0. Example: "ab " then "  " gives startIndex 2, so the first run is cut to 0..2 and
            // the second is removed.
            if (i != 0 || startIndex == 0)
                run.Remove();
            else
                run.SetText(0, startIndex, false);
        }
    }

    private void trimTrailingWhitespaces()
    {
        if (run == null || run.ParentNode == null)
            return;

        // Only the first tab matters: the run is split after it and SetText is given the tab's
        // index. A hyperlink-styled run then loses run property 50 before it is passed on with
        // runIndex and the trailing flag.
        int d = run.Text.IndexOf(ControlChar.Tab, StringComparison.Ordinal);
        if (d >= 0)
        {
            run.SplitText(d + 1);
            run.SetText(d);
        }

        if (run.Font.StyleIdentifier == StyleIdentifier.Hyperlink)
            run.GetRunProperties().Remove(50);

        IndexEntryTypes.MarkAsDetachedMergeField(run, runIndex, trimTrailingWhitespace);
    }

    private void checkForMatch(Run run)
    {
        if (run == null)
            return;

        StringBuilder stringBuilder = new StringBuilder();
        string text = run.Text;

        // Rebuilds the text, dropping form feeds and the 0x0E character and writing a space for
        // each tab or character 11 that the check methods convert.
        for (int index = 0; index < text.Length; ++index)
        {
            char ch = text[index];
            switch (ch)
            {
                case '\f':
                {
                    continue;
                }
                case '\x000E':
                {
                    continue;
                }
            }

            bool flag1 = checkTab(ch, run);
            bool flag2 = checkLineBreak(ch);
            if (flag1 | flag2)
                stringBuilder.Append(' ');
            else
                stringBuilder.Append(ch);
        }

        run.Text = stringBuilder.ToString();
    }

    private Run trimLeadingTrailing(Run run)
    {
        run = trimLeading(run);
        trimTrailing(run);
        return run;
    }

    private Run trimLeading(Run run)
    {
        if (foundPart)
            return run;

        int charCount = 0;
        string input = run.Text;

        for (int i = 0; i < input.Length; i++)
        {
            char c = input[i];
            if (StringHelper.IsWhitespace(c))
                charCount++;
            else
            {
                resetTrimming();
                break;
            }
        }

        // All-whitespace text, including empty text, drops the run and leaves foundPart false, so
        // the next run is trimmed as well.
        if (charCount == run.Text.Length)
            return null;

        if (charCount > 0)
            run.Text = run.Text.Remove(0, charCount);

        return run;
    }

    private void trimTrailing(Run run)
    {
        if (!foundPart)
            return;

        // allWhitespace ends true only when the last character is whitespace. Each non-whitespace
        // character clears parts and startIndex, so startIndex marks the start of the final
        // whitespace stretch. Example: "ab  " sets startIndex to 2 and adds the run to parts.
        bool allWhitespace = false;
        for (int i = 0; i < run.Text.Length; i++)
        {
            char c = run.Text[i];
            if (StringHelper.IsWhitespace(c))
            {
                allWhitespace = true;

                if (startIndex == -1)
                    startIndex = i;
            }
            else
            {
                allWhitespace = false;
                resetTrimming();
            }
        }

        if (allWhitespace)
            parts.Add(run);
    }

    private void resetTrimming()
    {
        foundPart = true;
        parts.Clear();
        startIndex = -1;
    }

    private bool checkTab(char ch, Run run)
    {
        // With insertLinebreaks every tab is kept. Otherwise the first tab is kept and its run
        // recorded, and each later tab becomes a space.
        if (ch != '\t')
            return false;
        if (insertLinebreaks)
            return false;
        if (this.run != null)
            return true;

        this.run = run;
        return false;
    }

    private bool checkLineBreak(char ch)
    {
        // Character 11 becomes a space unless trimLeadingWhitespace is set.
        return ch == 11 && !trimLeadingWhitespace;
    }
}
