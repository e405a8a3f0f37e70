/// <summary>
/// Supplies brush info and two colors, with Reset and a code-page-driven ApplyStyle.
/// </summary>
[TagAttribute]
internal interface IPaintSource
{
    DxfFileFormat GetBrushInfo();
    void Reset();
    CadAttribute GetFirstColor();
    CadAttribute GetSecondColor();
    void ApplyStyle(CodePage p0);
}
