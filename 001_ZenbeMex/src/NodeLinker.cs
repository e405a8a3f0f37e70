/// <summary>
/// Routes four PathShape3 objects, which the constructor creates and wraps each in its own
/// PathFigure, into the collections reached through dign, digo, digp and digq. ConnectPorts then
/// appends the source shape's first two dwdj entries to two neighbouring shapes chosen by side, in
/// an order set by side. Side 2 feeds the third and fourth shapes [0],[1]; side 3 feeds the third
/// [1],[0] and the second [0],[1]; side 4 feeds the second [1],[0] and the first [0],[1]; side 5
/// feeds the first and fourth both [1],[0]. Other sides change nothing, and the source needs at
/// least two entries.
/// </summary>
internal sealed class NodeLinker
  : ItemRouterBase
{
    private PathShape3 firstShape;
    private PathShape3 secondShape;
    private PathShape3 thirdShape;
    private PathShape3 fourthShape;

    internal NodeLinker()
    {
        CreateShapes();
    }

    internal override void ConnectPorts(int side, PathShape3 source, int extra)
    {
        switch (side)
        {
            case 2:
                {
                    this.thirdShape.dwdj().dmcq(source.dwdj()[0]);
                    this.thirdShape.dwdj().dmcq(source.dwdj()[1]);
                    this.fourthShape.dwdj().dmcq(source.dwdj()[0]);
                    this.fourthShape.dwdj().dmcq(source.dwdj()[1]);
                    break;
                }
            case 3:
                {
                    this.thirdShape.dwdj().dmcq(source.dwdj()[1]);
                    this.thirdShape.dwdj().dmcq(source.dwdj()[0]);
                    this.secondShape.dwdj().dmcq(source.dwdj()[0]);
                    this.secondShape.dwdj().dmcq(source.dwdj()[1]);
                    break;
                }
            case 4:
                {
                    this.secondShape.dwdj().dmcq(source.dwdj()[1]);
                    this.secondShape.dwdj().dmcq(source.dwdj()[0]);
                    this.firstShape.dwdj().dmcq(source.dwdj()[0]);
                    this.firstShape.dwdj().dmcq(source.dwdj()[1]);
                    break;
                }
            case 5:
                {
                    this.firstShape.dwdj().dmcq(source.dwdj()[1]);
                    this.firstShape.dwdj().dmcq(source.dwdj()[0]);
                    this.fourthShape.dwdj().dmcq(source.dwdj()[1]);
                    this.fourthShape.dwdj().dmcq(source.dwdj()[0]);
                    break;
                }
        }
    }

    private void CreateShapes()
    {
        firstShape = new PathShape3();
        PathFigure figure;
        figure = new PathFigure();
        figure.copk().Add(firstShape);
        dign().dbye().aeha().Add(figure);
        secondShape = new PathShape3();
        figure = new PathFigure();
        figure.copk().Add(secondShape);
        digo().dbye().aeha().Add(figure);
        thirdShape = new PathShape3();
        figure = new PathFigure();
        figure.copk().Add(thirdShape);
        digp().dbye().aeha().Add(figure);
        fourthShape = new PathShape3();
        figure = new PathFigure();
        figure.copk().Add(fourthShape);
        digq().dbye().aeha().Add(figure);
    }
}
