/// <summary>
/// Distributes elements of a source shape's dwdj() between two output shapes. The constructor
/// creates firstShape and secondShape, wraps each in its own PathFigure, and adds the figures
/// through digo() and digq() respectively. RouteElement with kind 0 passes source elements 5, 0 and
/// 1 to secondShape, and then elements 3, 4 and 5 to firstShape, each in that order through dmcq.
/// Kind 1 passes element 1 to both shapes, and any other kind does nothing.
/// </summary>
internal sealed class PairedRouter : ItemRouterBase
{
    private PathShape3 firstShape;
    private PathShape3 secondShape;

    internal PairedRouter()
    {
        CreateShapes();
    }

    internal override void RouteElement(int kind, PathShape3 source, int index)
    {
        switch (kind)
        {
            case 0:
                secondShape.dwdj().dmcq(source.dwdj()[5]);
                secondShape.dwdj().dmcq(source.dwdj()[0]);
                secondShape.dwdj().dmcq(source.dwdj()[1]);
                firstShape.dwdj().dmcq(source.dwdj()[3]);
                firstShape.dwdj().dmcq(source.dwdj()[4]);
                firstShape.dwdj().dmcq(source.dwdj()[5]);
                break;
            case 1:
                secondShape.dwdj().dmcq(source.dwdj()[1]);
                firstShape.dwdj().dmcq(source.dwdj()[1]);
                break;
        }
    }

    private void CreateShapes()
    {
        firstShape = new PathShape3();
        PathFigure figure = new PathFigure();
        figure.copk().Add(firstShape);
        digo().dbye().aeha().Add(figure);

        secondShape = new PathShape3();
        figure = new PathFigure();
        figure.copk().Add(secondShape);
        digq().dbye().aeha().Add(figure);
    }
}
