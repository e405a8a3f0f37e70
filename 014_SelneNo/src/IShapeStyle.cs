/// <summary>
/// Style contract with getter and setter pairs for fill, opacity, width, the short-valued start,
/// end, top, left and right, a double bottom, and a layer.
/// </summary>
[Label]
internal interface IShapeStyle : INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    CadPoint GetFill();
    void SetFill(CadPoint fill);
    double GetOpacity();
    void SetOpacity(double opacity);
    double GetWidth();
    void SetWidth(double width);
    short GetStart();
    void SetStart(short value);
    short GetEnd();
    void SetEnd(short value);
    short GetTop();
    void SetTop(short value);
    short GetLeft();
    void SetLeft(short value);
    short GetRight();
    void SetRight(short value);
    /// <summary>
    /// Bottom is a double while top, left and right are shorts, so these edges cannot be exchanged
    /// without a conversion.
    /// </summary>
    double GetBottom();
    void SetBottom(double value);
    int GetLayer();
    void SetLayer(int layer);
}
