/// <summary>
/// Accepts decimal or long values, each optionally with an extra boolean flag.
/// </summary>
internal interface INumericSetter
{
    void SetValue(decimal value);

    void SetValue(long value);

    void SetValue(long value, bool flag);

    void SetValue(decimal value, bool flag);
}
