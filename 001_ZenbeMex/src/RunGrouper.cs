/*
 * Collects run texts and, for each run, a flag saying whether it is joined to the previous run,
 * and returns both as parallel arrays in a RunTextGroup. A boundary is joined when both characters
 * at it are Arabic and the runs' resolved formatting differs, or when exactly one of the two runs
 * sits directly in a structured document tag. The node overload keeps only runs under the
 * container found from the first node; the collection overload keeps every run.
 */
using ZenbeMex;
using ZenbeMex.Shaping;
using System.Collections.Generic;

internal static class RunGrouper
{
    internal static RunTextGroup GroupRuns(BarcodeResult nodes, ShapingContext context)
    {
        Node container;
        Run previous = null;
        List<string> texts = new List<string>();
        List<bool> joins = new List<bool>();
        container = null;

        foreach (Node node in nodes)
        {
            if (container == null)
            {
                // The first node fixes the container: a structured tag node is the container
                // itself, otherwise its parent is. Runs under any other parent are skipped.
                container = node.NodeType == NodeType.StructuredDocumentTag ? node : node.ParentNode;
            }

            if (node.NodeType == NodeType.Run && ReferenceEquals(node.ParentNode, container))
            {
                texts.Add(((Run) node).Text);
                joins.Add(IsJoined(((Run) node), previous, context));
                // previous moves only to accepted runs, so skipped nodes do not break the boundary
                // chain.
                previous = (Run) node;
            }
        }

        return new RunTextGroup(texts.ToArray(), ToBoolArray(joins));
    }

    private static bool[] ToBoolArray(List<bool> values)
    {
        bool[] result = new bool[values.Count];
        int index = 0;
        foreach (bool value in values)
        {
            result[index] = value;
            index++;
        }

        return result;
    }

    internal static RunTextGroup GroupRuns(RunCollection runs, ShapingContext context)
    {
        int index;
        Run current;
        Run previous = null;
        string[] texts = new string[runs.Count];
        bool[] joins = new bool[runs.Count];

        for (index = 0; index < runs.Count; index++)
        {
            current = runs[index];
            texts[index] = current.Text;
            joins[index] = IsJoined(current, previous, context);
            previous = current;
        }

        return new RunTextGroup(texts, joins);
    }

    private static bool HaveSameFormatting(Run first, Run second, ShapingContext context)
    {
        RunFormat firstFormat = RunFormatResolver.Resolve(first, context);
        RunFormat secondFormat = RunFormatResolver.Resolve(second, context);

        // Fonts and colors are compared by reference, so distinct but equal-valued objects count
        // as different formatting; attribute 270 is compared with Equals.
        return ReferenceEquals(firstFormat.GetFont(), secondFormat.GetFont()) && Equals(firstFormat[270], secondFormat[270]) &&
               firstFormat.GetSize() == secondFormat.GetSize() && ReferenceEquals(firstFormat.GetColor(), secondFormat.GetColor()) &&
               ReferenceEquals(firstFormat.GetHighlightColor(), secondFormat.GetHighlightColor());
    }

    private static bool IsJoined(Run current, Run previous, ShapingContext context)
    {
        // The first run is never joined, and neither is any boundary with empty text on either
        // side; this also keeps the character indexing below in range.
        if (previous == null || previous.Text == string.Empty || current.Text == string.Empty)
        {
            return false;
        }

        char last = previous.Text[previous.Text.Length - 1];
        char first = current.Text[0];

        // && binds tighter than ||, so the container check alone can set the flag. For example,
        // Arabic text on both sides with matching formatting gives false, unless exactly one of
        // the two runs is in a structured tag.
        return ScriptClassifier.GetScript(last) == UnicodeScript.Arabic &&
               ScriptClassifier.GetScript(first) == UnicodeScript.Arabic && !HaveSameFormatting(previous, current, context) || DifferInContainer(current, previous);
    }

    private static bool DifferInContainer(Run first, Run second)
    {
        return IsInStructuredTag(first) != IsInStructuredTag(second);
    }

    private static bool IsInStructuredTag(Run run)
    {
        return run.ParentNode.NodeType == NodeType.StructuredDocumentTag;
    }
}
