/// <summary>
/// Abstract base whose single member makes subclasses return a System.ValueType.
/// </summary>
internal abstract class ValueTypeProvider
{
    public abstract System.ValueType GetValueType();
}
