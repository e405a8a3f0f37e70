/// <summary>
/// Single-method contract that accepts an integer size through SetSize.
/// </summary>
internal interface ISizeSetter
{
    void SetSize(int p0);
}
