/*
 * Holds a NodeData and a ResolveFlags in private fields that can be reached only through plain get
 * and set methods. Because it is a struct, each copy carries its own two values.
 */
using System.Diagnostics;

internal struct ResolveState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NodeData fillPaint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ResolveFlags strokePaint;
    public NodeData GetFillPaint()
    {
        return fillPaint;
    }
    public void SetFillPaint(NodeData value)
    {
        fillPaint = value;
    }
    public ResolveFlags GetStrokePaint()
    {
        return strokePaint;
    }
    public void SetStrokePaint(ResolveFlags value)
    {
        strokePaint = value;
    }
}
