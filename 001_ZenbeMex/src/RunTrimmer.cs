using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class RunTrimmer : INodeMerger
{
    /// <summary>
    /// The first run that held a tab when tabs are not kept; every later tab becomes a space.
    /// </summary>
    private Run tabRun;
    private bool textStarted;
    private readonly bool keepTabs;
    private readonly bool keepLineBreaks;
    private readonly int tabPosition;
    private readonly bool alignTab;
    private readonly List<Run> trailingRuns = new List<Run>();
    /// <summary>
    /// Index in trailingRuns[0] where the trailing whitespace begins, or -1 when none is being
    /// tracked.
    /// </summary>
    private int trailingStart = -1;

    internal RunTrimmer(bool keepTabs, bool keepLineBreaks, int tabPosition, bool alignTab)
    {
        this.keepTabs = keepTabs;
        this.keepLineBreaks = keepLineBreaks;
        this.tabPosition = tabPosition;
        this.alignTab = alignTab;
    }

    /// <summary>
    /// Yields null for removed inlines, comments, footnotes, comment ranges, floating shapes and
    /// special characters. Inline shapes, special characters and all other nodes still count as
    /// text for trimming.
    /// </summary>
    Node INodeMerger.Merge(Node source, Node node, bool isLast, INodeObserver observer)
    {
        Inline inline = source as Inline;
        if (inline != null && inline.IsRemoved())
        {
            return null;
        }

        switch (node.NodeType)
        {
            case NodeType.Run:
                Run run = ProcessRun((Run)node);
                ReplaceExtraBreaks(run);
                return run;
            case NodeType.Comment:
            case NodeType.Footnote:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return null;
            case NodeType.GroupShape:
            case NodeType.Shape:
                if (!((ShapeBase)node).IsInline)
                {
                    return null;
                }
                MarkTextStarted();
                return node;
            case NodeType.SpecialChar:
                MarkTextStarted();
                return null;
            default:
                MarkTextStarted();
                return node;
        }
    }

    internal void Flush()
    {
        RemoveTrailingRuns();
        FinishTabRun();
    }

    private void RemoveTrailingRuns()
    {
        for (int i = 0; i < trailingRuns.Count; i++)
        {
            Run run = trailingRuns[i];
            // The first remembered run keeps its text before trailingStart. Later runs are wholly
            // whitespace and are removed, and so is the first run when its whitespace starts at 0.
            if (i != 0 || trailingStart == 0)
            {
                run.Remove();
            }
            else
            {
                run.KeepTextRange(0, trailingStart, false);
            }
        }
    }

    private void FinishTabRun()
    {
        // Skipped once the tab run has left the tree.
        if (tabRun != null && tabRun.ParentNode != null)
        {
            int tabIndex = tabRun.Text.IndexOf(ControlChar.Tab, StringComparison.Ordinal);
            if (tabIndex >= 0)
            {
                tabRun.SplitAt(tabIndex + 1);
                tabRun.KeepTextRange(tabIndex);
            }
            if (tabRun.Font.StyleIdentifier == StyleIdentifier.Hyperlink)
            {
                tabRun.GetRunProperties().Remove(50);
            }
            FieldUpdateHelper.AlignRunTab(tabRun, tabPosition, alignTab);
        }
    }

    private void ReplaceExtraBreaks(Run run)
    {
        if (run == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        string text = run.Text;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            switch (c)
            {
                case '\u000C':
                    continue;
                case '\u000E':
                    continue;
            }
            // IsExtraTab is called for every character because it records the first tab run as a
            // side effect.
            bool extraTab = IsExtraTab(c, run);
            bool lineBreak = IsRemovableLineBreak(c);
            if (extraTab | lineBreak)
            {
                builder.Append(' ');
            }
            else
            {
                builder.Append(c);
            }
        }
        run.Text = builder.ToString();
    }

    private Run ProcessRun(Run run)
    {
        run = TrimLeadingWhitespace(run);
        TrackTrailingWhitespace(run);
        return run;
    }

    private Run TrimLeadingWhitespace(Run run)
    {
        if (textStarted)
        {
            return run;
        }

        int count = 0;
        string text = run.Text;
        for (int i = 0; i < text.Length; i++)
        {
            if (StringHelper.IsWhitespaceCode(text[i]))
            {
                count++;
            }
            else
            {
                MarkTextStarted();
                break;
            }
        }
        // An empty or whitespace-only run before any text is dropped whole. textStarted stays
        // false, so TrackTrailingWhitespace returns before touching the null.
        if (count == run.Text.Length)
        {
            return null;
        }
        if (count > 0)
        {
            run.Text = run.Text.Remove(0, count);
        }
        return run;
    }

    private void TrackTrailingWhitespace(Run run)
    {
        if (!textStarted)
        {
            return;
        }

        bool endsWithWhitespace = false;
        for (int i = 0; i < run.Text.Length; i++)
        {
            if (StringHelper.IsWhitespaceCode(run.Text[i]))
            {
                endsWithWhitespace = true;
                // Only the first whitespace after the last non-whitespace character is recorded,
                // because MarkTextStarted resets trailingStart to -1; for example, "ab  " sets it
                // to 2.
                if (trailingStart == -1)
                {
                    trailingStart = i;
                }
            }
            else
            {
                endsWithWhitespace = false;
                MarkTextStarted();
            }
        }
        if (endsWithWhitespace)
        {
            trailingRuns.Add(run);
        }
    }

    private void MarkTextStarted()
    {
        textStarted = true;
        trailingRuns.Clear();
        trailingStart = -1;
    }

    private bool IsExtraTab(char c, Run run)
    {
        if (c != '\t')
        {
            return false;
        }
        if (keepTabs)
        {
            return false;
        }
        if (tabRun != null)
        {
            return true;
        }
        tabRun = run;
        return false;
    }

    private bool IsRemovableLineBreak(char c)
    {
        return c == '\v' && !keepLineBreaks;
    }
}
