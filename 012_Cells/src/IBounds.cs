/// <summary>
/// Contract that sets limits through single-int setters and a two-int SetRange; only the minimum
/// getter returns a value.
/// </summary>
internal interface IBounds
{
    int GetMin();

    void SetMin(int value);

    void SetMax(int cnt);

    void GetMax();

    void SetRange(int dr, int dc);
}
