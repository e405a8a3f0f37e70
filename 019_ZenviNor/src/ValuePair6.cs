/// <summary>
/// Holds two Color3 values, first and second, behind plain getters and setters with no checks.
/// </summary>
internal sealed class ValuePair6
{
    public Color3 GetFirst() { return _first; }

    public void SetFirst(Color3 value) { _first = value; }

    private Color3 _first;

    public Color3 GetSecond() { return _second; }

    public void SetSecond(Color3 value) { _second = value; }

    private Color3 _second;
}
