/// <summary>
/// Holds an integer fixed at construction, passing ElementKind2.Integer to the OptionsBase
/// constructor.
/// </summary>
internal sealed class ValueHolder6 : OptionsBase
{
    int value;

    public ValueHolder6(int initialValue) : base(ElementKind2.Integer)
    {
        SetValue(initialValue);
    }

    public int Value()
    {
        return value;
    }
    
    void SetValue(int v)
    {
        value = v;
    }
}
