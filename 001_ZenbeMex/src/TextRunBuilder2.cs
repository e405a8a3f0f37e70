/*
 * Groups appended characters into TextRun3 runs by kind, so kinds 1, 1, 2 give two runs.
 */
using System.Collections.Generic;

internal sealed class TextRunBuilder2
{
    public TextRunBuilder2()
    {
    }

    internal int firstIndex;

    internal int lastIndex;

    internal SearchState searchState;

    internal int marker = -1;

    internal readonly List<BaseItem> runs = new List<BaseItem>();

    internal void AppendChar(int kind, char value)
    {
        // A last entry that is some other BaseItem casts to null, so a new run starts after it.
        TextRun3 run = (this.runs.Count > 0) ? (this.runs[this.runs.Count - 1] as TextRun3) : null;
        if (run == null || run.cqlr != kind)
        {
            run = new TextRun3(kind);
            this.runs.Add(run);
        }
        run.cqls.Append(value);
    }
}
