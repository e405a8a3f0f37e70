/*
 * Collects the texts of a sequence of runs together with a parallel array of boundary flags and
 * packs both into a JUQ. A run's flag is set when it differs from the previous run in one of two
 * ways. Either the characters on both sides of the boundary are Arabic script and the two runs are
 * formatted differently, or only one of the runs sits directly inside a structured document tag.
 * The first run's flag is always false.
 */
using System.Collections.Generic;
using ZenbeMex.Shaping;

namespace ZenbeMex
{
    internal static class RunTextSegmenter
    {
        internal static JUQ Collect(RUF nodes, lU0 context)
        {
            Node parent;
            Run previous = null;
            List<string> texts = new List<string>();
            List<bool> breaks = new List<bool>();
            parent = null;
            foreach (Node node in nodes)
            {
                // The first node fixes the parent: a structured document tag stands as its own
                // parent, otherwise the node's parent is used, and runs under any other parent are
                // skipped.
                if (parent == null)
                {
                    parent = node.NodeType == NodeType.StructuredDocumentTag ? node : node.ParentNode;
                }

                if (node.NodeType == NodeType.Run && node.ParentNode == parent)
                {
                    texts.Add(((Run)node).Text);
                    breaks.Add(IsBreakBetween((Run)node, previous, context));
                    previous = (Run)node;
                }
            }

            return new JUQ(texts.ToArray(), ToArray(breaks));
        }

        private static bool[] ToArray(List<bool> values)
        {
            // Copies the flags in list order so they stay aligned with the texts.
            bool[] result = new bool[values.Count];
            int index = 0;
            foreach (bool value in values)
            {
                result[index] = value;
                index++;
            }

            return result;
        }

        internal static JUQ Collect(RunCollection runs, lU0 context)
        {
            int index;
            Run run;
            Run previous = null;
            string[] texts = new string[runs.Count];
            bool[] breaks = new bool[runs.Count];
            for (index = 0; index < runs.Count; index++)
            {
                run = runs[index];
                texts[index] = run.Text;
                breaks[index] = IsBreakBetween(run, previous, context);
                previous = run;
            }

            return new JUQ(texts, breaks);
        }

        private static bool HaveSameFormatting(Run first, Run second, lU0 context)
        {
            qCF firstFormat = yUZ.N(first, context);
            qCF secondFormat = yUZ.N(second, context);
            // Five properties of the resolved formatting are compared, including the value at key
            // 270; any difference counts as different formatting.
            return firstFormat.a3() == secondFormat.a3() && Equals(firstFormat[270], secondFormat[270]) && firstFormat.m3() == secondFormat.m3() &&
                   firstFormat.f3() == secondFormat.f3() && firstFormat.Q3() == secondFormat.Q3();
        }

        private static bool IsBreakBetween(Run current, Run previous, lU0 context)
        {
            // No previous run, or an empty text on either side, never marks a break, so the tag
            // check below is skipped as well.
            if (previous == null || previous.Text == string.Empty || current.Text == string.Empty) return false;
            char last = previous.Text[previous.Text.Length - 1];
            char first = current.Text[0];
            // && binds tighter than ||, so a differing tag parent alone sets the flag.
            return MU5.e(last) == UnicodeScript.Arabic && MU5.e(first) == UnicodeScript.Arabic &&
                   !HaveSameFormatting(previous, current, context) || DifferInTagParent(current, previous);
        }

        private static bool DifferInTagParent(Run first, Run second)
        {
            // True when exactly one of the two runs has a structured document tag as its direct
            // parent.
            return !(IsInStructuredDocumentTag(first) == IsInStructuredDocumentTag(second));
        }

        private static bool IsInStructuredDocumentTag(Run run)
        {
            return run.ParentNode.NodeType == NodeType.StructuredDocumentTag;
        }
    }
}
