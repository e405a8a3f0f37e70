using ZenbeMex;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Records the runs whose font is hidden while the document is visited; GetTexts and
/// RemoveCollected then work on that record.
/// </summary>
internal sealed class HiddenRunCollector : DocumentVisitorBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<Run> runsToDelete;

    public HiddenRunCollector()
    {
        this.runsToDelete = new List<Run>();
    }

    ///<summary>
    ///Gets the texts of the collected hidden runs.
    ///</summary>
    ///<returns>A list of text lines in run.</returns>
    public List<String> GetTexts()
    {
        // The texts are read from the stored runs, so call this before RemoveCollected, which
        // clears the list.
        return this.HiddenRunText();
    }

    /// <summary>
    /// Collects the run when it is hidden.
    /// </summary>
    /// <param name="run">The run node.</param>
    /// <returns>The visit action.</returns>
    public override VisitorAction VisitRun(Run run)
    {
        if (run.Font.Hidden == true)
        {
            // The run is only recorded here, because removing it during the visit would change the
            // tree that is being walked.
            this.runsToDelete.Add(run);
        }
        return base.VisitRun(run);
    }

    /// <summary>
    /// Removes the collected runs from the document.
    /// </summary>
    public override void RemoveCollected()
    {
        foreach (var run in this.runsToDelete)
        {
            // A run that is already detached, for example one removed together with its parent, is
            // skipped.
            if (run.ParentNode != null)
            {
                run.Remove();
            }
        }
        // Clearing makes a second call do nothing and makes GetTexts return an empty list
        // afterwards.
        this.runsToDelete.Clear();
    }

    /// <summary>
    /// Hidden run text.
    /// </summary>
    /// <returns>Text of hidden run.</returns>
    private List<String> HiddenRunText()
    {
        List<String> result = new List<String>();

        for (int i = 0; i < this.runsToDelete.Count; i++)
        {
            result.Add(this.runsToDelete[i].GetText());
        }

        return result;
    }
}
