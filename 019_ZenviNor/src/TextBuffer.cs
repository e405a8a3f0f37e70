/*
 * Collects text lines and concatenates them into the inherited bcen text. GetNameChunks returns a
 * copy of the lines with a resource suffix appended to the last one.
 */
using System;
using System.Collections.Generic;

internal sealed class TextBuffer : ValueNode
{
    private List<string> lines = new List<string>();

    public TextBuffer()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923309327);
    }

    public void SetLines(List<string> newLines)
    {
        // The caller's list is kept and modified in place, since the current text is appended to
        // it.
        lines = newLines;
        lines.Add(base.bcen);
        base.bcen = string.Empty;
        // The old text goes last. For example, bcen "c" with lines ["a","b"] gives "abc".
        lines.ForEach(new Action<string>(AppendToText));
    }

    public override List<string> GetNameChunks()
    {
        List<string> chunks = new List<string>(lines);
        // If the list is empty, as it is before SetLines is first called, lastIndex is -1 and the
        // indexer throws ArgumentOutOfRangeException.
        int lastIndex = chunks.Count - 1;
        chunks[lastIndex] = chunks[lastIndex] + ResourceStrings2.GetString(-923331239);
        return chunks;
    }

    private void AppendToText(string line)
    {
        base.bcen += line;
    }
}
