/*
 * Holds an arc piece of a CF2 linear element: its start and end points and a closed flag, each
 * read and written through plain getter and setter pairs with no checks.
 */
using ZenviNor;
using ZenviNor.FileFormats.CF2;

internal class CF2ArcElement : ZenviNor.FileFormats.CF2.CF2LinearElement
{
    internal PointF startPoint;
    internal PointF endPoint;
    internal bool isClosed;
    public CF2ArcElement()
    {
        // Sets the inherited element kind to arc.
        typeDElement = CF2TypeDElement.Arc;
    }
    public PointF GetStartPoint()
    {
        return startPoint;
    }
    public void SetStartPoint(PointF value)
    {
        startPoint = value;
    }
    public PointF GetEndPoint()
    {
        return endPoint;
    }
    public void SetEndPoint(PointF value)
    {
        endPoint = value;
    }
    public bool GetIsClosed()
    {
        return isClosed;
    }
    public void SetIsClosed(bool value)
    {
        isClosed = value;
    }
}
