/// <summary>
/// Rectangle extended with depth, angle, a settable offset, and style, fill and outline accessors.
/// </summary>
internal interface IShape2 : IRectangle2
{
    [MarkerAttribute2(true)] DrawingElement2 Offset();

    double Depth();

    double Angle();

    void SetOffset(double p0);

    ElementContext Style();

    SizedFont Fill();

    ElementNode2 Outline();
}
