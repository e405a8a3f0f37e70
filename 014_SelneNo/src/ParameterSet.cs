/// <summary>
/// Поставщик свойств
/// </summary>
internal sealed class ParameterSet : PropertyContainer
{
    private int count;

    private bool? flag;

    /// <summary>
    /// Инициализирует новый экземпляр <see cref="ParameterSet"/> класса.
    /// </summary>
    public ParameterSet()
    {
        // Each binding pairs a boxed getter and setter with the value type and two strings,
        // exposing count and flag through the base class's entries list.
        this.entries.Add(new ActionBinding(this.GetCountValue, this.SetCountValue, typeof(int), new[] { "StageSize", "Stage coordinates, X and Y" }));
        this.entries.Add(new ActionBinding(this.GetFlagValue, this.SetFlagValue, typeof(bool?), new[] { string.Empty, "Bla bla" }));
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public bool? GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool? value)
    {
        this.flag = value;
    }

    private object GetCountValue()
    {
        return this.GetCount();
    }

    private void SetCountValue(object value)
    {
        // The cast unboxes, so any value that is not a boxed int, including null, throws.
        this.SetCount((int)value);
    }

    private object GetFlagValue()
    {
        return this.GetFlag();
    }

    private void SetFlagValue(object value)
    {
        // The nullable cast accepts null, which clears the flag.
        this.SetFlag((bool?)value);
    }
}
