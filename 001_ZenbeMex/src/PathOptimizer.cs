/// <summary>
/// Works on a vud path between eqbv() and eqbw(), with eqbw() in a finally block so it runs even if
/// a pass throws. The loop reads eqbu(true) and eqbu(false) and stops once either is at or below
/// eqca(), skipping the final break. Otherwise it breaks at end − 1 and stops when the new end
/// exceeds the smallest seen or neither value shrank, then breaks at the last start. BreakAt wraps
/// eqbu(position) in eqby/eqbx and marks the last node with adfc(1073741823). Finally eqbu is
/// capped by the first node's agkv and, below that, by eqbz().
/// </summary>
internal sealed class PathOptimizer
{
    private vud path;

    internal void Optimize(vud path)
    {
        this.Initialize(path);
        try
        {
            this.path.eqbv();
            this.RunPasses();
        }
        finally
        {
            this.path.eqbw();
        }
    }

    private void Initialize(vud path)
    {
        this.path = path;
        bool flag = false;
        for (int index = 0; index < path.eqbu().Count; ++index)
            flag |= !path.eqbu()[index].ezit();
    }

    private void RunPasses()
    {
        LayoutNode firstNode = this.path.eqbu()[0];
        int limit = this.path.eqca();
        int minEnd = int.MaxValue;
        bool reachedLimit = false;
        int start;
        do
        {
            start = this.path.eqbu(true);
            int end = this.path.eqbu(false);
            if (start <= limit || end <= limit)
            {
                reachedLimit = true;
                break;
            }
            this.BreakAt(end - 1);
            int newStart = this.path.eqbu(true);
            int newEnd = this.path.eqbu(false);
            if (newEnd > minEnd)
                break;
            minEnd = newEnd;
            if (start <= newStart && end <= newEnd)
                break;
        }
        while (true);
        if (!reachedLimit)
            this.BreakAt(start);
        this.path.eqbu(System.Math.Min(this.path.eqbu(true), firstNode.agkv()));
        int last = this.path.eqbz();
        if (last >= firstNode.agkv())
            return;
        this.path.eqbu(last);
    }

    private void BreakAt(int position)
    {
        this.path.eqby();
        this.path.eqbu(position);
        this.path.eqbu()[this.path.eqbu().Count - 1].adfc(1073741823);
        this.path.eqbx();
    }
}
