/// <summary>
/// Collects the text of each run and prefixes a string from iEb.i whenever two consecutive runs
/// meet at Arabic-script characters but differ in formatting or in whether they sit directly inside
/// a structured document tag. Method a walks a node sequence and keeps only runs under one parent,
/// while b takes every run of a collection in order. Both pass each kept run and its predecessor to
/// GetRunText.
/// </summary>
internal static class Ioa
{
    internal static string[] a(rva nodes, jqa context)
    {
        ZenbeMex.Node parent;
        ZenbeMex.Run previousRun = null;
        System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
        parent = null;
        foreach (ZenbeMex.Node node in nodes)
        {
            if (parent == null)
            {
                // The first node fixes the parent: a structured document tag is itself the parent,
                // so runs directly inside it are kept; otherwise the first node's siblings are
                // kept.
                parent = node.NodeType == ZenbeMex.NodeType.StructuredDocumentTag ? node : node.ParentNode;
            }
            // Runs under other parents are skipped and never become previousRun, so boundaries are
            // only checked between kept runs.
            if (node.NodeType == ZenbeMex.NodeType.Run && (object)node.ParentNode == (object)parent)
            {
                texts.Add(GetRunText((ZenbeMex.Run)node, previousRun, context));
                previousRun = (ZenbeMex.Run)node;
            }
        }
        return texts.ToArray();
    }
    internal static string[] b(ZenbeMex.RunCollection runs, jqa context)
    {
        ZenbeMex.Run previousRun = null;
        string[] texts = new string[runs.Count];
        for (int index = 0; index < runs.Count; index++)
        {
            ZenbeMex.Run run = runs[index];
            texts[index] = GetRunText(run, previousRun, context);
            previousRun = run;
        }
        return texts;
    }
    private static bool HaveSameFormatting(ZenbeMex.Run first, ZenbeMex.Run second, jqa context)
    {
        jbb firstFormat = Ika.n(first, context);
        jbb secondFormat = Ika.n(second, context);
        // Ea, Ca and Da are compared by reference and attribute 270 by object.Equals, so equal but
        // distinct format objects count as different.
        return (object)firstFormat.Ea() == (object)secondFormat.Ea() && object.Equals(firstFormat[270], secondFormat[270]) && firstFormat.fa() == secondFormat.fa() && (object)firstFormat.Ca() == (object)secondFormat.Ca() && (object)firstFormat.Da() == (object)secondFormat.Da();
    }
    private static string GetRunText(ZenbeMex.Run run, ZenbeMex.Run previousRun, jqa context)
    {
        string text = run.Text;
        // An absent or empty neighbour has no boundary character to test, so the text is returned
        // unchanged.
        if (previousRun == null || previousRun.Text == string.Empty || text == string.Empty)
        {
            return text;
        }
        char lastChar = previousRun.Text[previousRun.Text.Length - 1];
        char firstChar = text[0];
        // Both characters must be Arabic script; for example, if the previous run ends in a Latin
        // letter, no prefix is added even when the formatting differs.
        if (xla.i(lastChar) == ZenbeMex.Shaping.UnicodeScript.Arabic && xla.i(firstChar) == ZenbeMex.Shaping.UnicodeScript.Arabic)
        {
            if (!Ioa.HaveSameFormatting(previousRun, run, context) || DifferInContentControl(run, previousRun))
            {
                return iEb.i(-613166313) + run.Text;
            }
        }
        return text;
    }
    private static bool DifferInContentControl(ZenbeMex.Run first, ZenbeMex.Run second) {
        // This is true when exactly one of the two runs has a structured document tag as its
        // direct parent.
        return !(IsInContentControl(first) == IsInContentControl(second));
    }
    private static bool IsInContentControl(ZenbeMex.Run run) {
        return run.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag;
    }
}
