/*
 * Links items through Next, reads a ConnectorKind, and offers two Write overloads.
 */
using ZenbeMex;

internal interface IChainable2
{
    ConnectorKind Read();

    IChainable2 Next();

    void Write(ITextMeasure p0, PathFigure p1);

    void Write(ElementWriter3 p0);
}
