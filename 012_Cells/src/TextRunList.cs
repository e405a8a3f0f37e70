/*
 * Keeps runs in order and merges a run of type 0 into a directly preceding type 0 run by appending
 * its text.
 */
using System.Collections.Generic;

internal sealed class TextRunList : List<WorksheetSnapshot>
{
    public WorksheetSnapshot AppendRun(WorksheetSnapshot a)
    {
        if (Count > 0 && a.RunType == 0)
        {
            WorksheetSnapshot last = this[Count - 1];
            if (last.RunType == 0)
            {
                // When merged, the passed run is not stored and the existing last run is returned
                // in its place.
                last.Text += a.Text;
                return last;
            }
        }
        Add(a);
        return a;
    }
}
