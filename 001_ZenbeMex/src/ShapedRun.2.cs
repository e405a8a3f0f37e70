/*
 * Joins a chain of content nodes into one shaped run and maps cluster positions back to the node
 * that owns them. Initialize stores the nodes and a running total of cluster counts per node in t,
 * and it also builds the joined text that ToString returns. FindRunIndex searches those totals,
 * and it is used by both the indexer and GetRunAt.
 */
using System.Text;
using ZenbeMex.Shaping;

internal sealed class ShapedRun : ShapedRunBase
{
    private int defaultSize;
    private bool isArabic;
    private ContentNode[] runs;

    internal ShapedRun(ContentNode fragment, ContentNode lastFragment, UnicodeScript sr)
    {
        this.n = string.Empty;
        // B has to be set before Initialize, which asks it for each node's clusters.
        this.B = fragment.bK().A();
        this.Initialize(fragment, lastFragment);
        this.defaultSize = fragment.mK().d3().t(1600);
        this.isArabic = sr == UnicodeScript.Arabic;
    }

    internal override bool IsArabic
    {
        get
        {
            return this.isArabic;
        }
    }

    internal override int[] this[int k]
    {
        get
        {
            int index = this.FindRunIndex(k);
            int c = (index == 0) ? 0 : this.t[index - 1];
            int num3 = k - c;
            Cluster[] hUoiFn = this.B.HUoiFn(this.runs[index]);
            return hUoiFn[num3].Codepoints;
        }
    }

    internal override int CharCount
    {
        get
        {
            return this.t[this.t.Length - 1];
        }
    }

    internal override int DefaultSize
    {
        get
        {
            return this.defaultSize;
        }
    }

    internal ContentNode GetFirstNode()
    {
        return this.runs[0];
    }

    internal ContentNode GetLastNode()
    {
        return this.runs[this.runs.Length - 1];
    }

    /// <summary>
    /// e must be reachable from d by stepping forward, or the counting loop never ends. With d
    /// equal to e, the run holds that single node.
    /// </summary>
    private void Initialize(ContentNode d, ContentNode e)
    {
        ContentNode bUi = d; // run
        int n = 1;

        while (bUi != e)
        {
            bUi = NodeUtil.d(bUi.M3(), e); // next run
            n++;
        }

        this.runs = new ContentNode[n];
        this.t = new int[n];

        // Determine the length of the run and the fragment.
        bUi = d; // restart
        var fragSb = new StringBuilder();
        var r = 0;
        for (var i = 0; i < n; i++)
        {
            fragSb.Append(bUi.IK);
            Cluster[] hUoiFn = this.B.HUoiFn(bUi);
            r += hUoiFn.Length;

            this.runs[i] = bUi;
            // t holds cumulative cluster counts. Nodes with 3, 2 and 4 clusters give t = {3, 5,
            // 9}, so CharCount returns 9.
            this.t[i] = r;
            bUi = NodeUtil.d(bUi.M3(), e);
        }
        this.n = fragSb.ToString();
    }

    /// <summary>
    /// This returns the first node whose running total exceeds ed. With t = {3, 5, 9} and ed = 4,
    /// t[0] = 3 is not greater, t[1] = 5 is, so it returns 1. An ed of 9 or more returns t.Length,
    /// so callers must stay below CharCount.
    /// </summary>
    private int FindRunIndex(int ed)
    {
        int i = 0;
        while (i < this.t.Length)
        {
            if (this.t[i] > ed)
            {
                break;
            }
            i++;
        }

        return i;
    }

    internal void GetRunAt(int textIndex, out ContentNode run, out int i)
    {
        int index = this.FindRunIndex(textIndex);
        int c = (index == 0) ? 0 : this.t[index - 1];
        run = this.runs[index];
        // Subtracting the previous node's total gives the local offset. For index 4 that is 4 - 3
        // = 1 inside runs[1].
        i = textIndex - c;
    }

    public override string ToString()
    {
        return this.n;
    }
}
