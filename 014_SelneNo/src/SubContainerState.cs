/*
 * Render state copied from a parent state that also carries a host node and a list of grid tables,
 * which starts empty.
 */
using System.Collections.Generic;

internal sealed class SubContainerState : RenderState
{
    private LinkedNode host;

    private List<GridTable> entries;

    public SubContainerState(RenderState state)
        : base(state)
    {
        SetEntries(new List<GridTable>());
    }

    public LinkedNode GetHost() => host;

    public void SetHost(LinkedNode value)
    {
        host = value;
    }

    public List<GridTable> GetEntries() => entries;

    public void SetEntries(List<GridTable> value)
    {
        entries = value;
    }
}
