/// <summary>
/// Declares eight border operations: setting a NodeFilter pen, an IAttributeReader brush or both,
/// clearing and resetting, and getters; GetPen returns a DocumentBuilder3 rather than the
/// NodeFilter that SetPen takes.
/// </summary>
internal interface IBorderSetter
{
    void SetPen(NodeFilter pen);
    void SetPenAndBrush(NodeFilter pen, IAttributeReader brush);
    void ResetBorder();
    IAttributeReader GetBrush();
    void ClearBorder();
    void SetBrush(IAttributeReader brush);
    DocumentBuilder3 GetPen();
    TokenReader3 GetBrushResult();
}
