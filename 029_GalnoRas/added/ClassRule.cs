using System.Globalization;

/// <summary>
/// A named rule carrying one value. The subclasses share named instances and build a fresh one
/// whenever a value is set, so WithValue and SetIntValue change the instance they are called on
/// and return it.
/// </summary>
internal abstract class ClassRule
{
    private readonly string name;
    private string value;

    protected ClassRule(string name, string value)
    {
        this.name = name;
        this.value = value;
    }

    public string GetName()
    {
        return name;
    }

    public string GetValue()
    {
        return value;
    }

    internal ClassRule WithValue(string value)
    {
        this.value = value;
        return this;
    }

    internal ClassRule SetIntValue(int value)
    {
        return WithValue(value.ToString(CultureInfo.InvariantCulture));
    }
}
