/// <summary>
/// Document item that checks whether a double lies in range and clamps a double into that range.
/// </summary>
internal interface IRangeCheck : IDocumentItem
{
    bool IsInRange(double value);
    double Clamp(double value);
}
