/// <summary>
/// Holds the state of one node in a linked structure: seven LayoutNode7 references (parent, left,
/// right, prev, next, first, last), integer counters, a scale, and DoublePoint2 values. anchor,
/// origin and extent start at (0,0), and bounds is reachable only through GetBounds and SetBounds.
/// </summary>
internal sealed class LayoutNode7
{
    private DoublePoint2 bounds;

    internal double scale;
    internal ClipFill metrics; 
    internal StatusInfo status;  

    internal int lineCount;  
    internal int columnCount;  
    internal int rowIndex;  
    internal int depth;  

    internal LayoutNode7 parent;  
    internal LayoutNode7 left; 
    internal LayoutNode7 right;  
    internal LayoutNode7 prev;  
    internal LayoutNode7 next;  
    internal LayoutNode7 first; 
    internal LayoutNode7 last;  

    internal DoublePoint2 GetBounds() { return bounds; }

    internal void SetBounds(DoublePoint2 d) { bounds = d; }

    internal DoublePoint2 anchor = new DoublePoint2(0, 0);  
    internal DoublePoint2 origin = new DoublePoint2(0, 0);  
    internal DoublePoint2 extent = new DoublePoint2(0, 0);  
}
