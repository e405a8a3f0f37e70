/// <summary>
/// Base for reading and writing named values: three abstract members must be implemented, while
/// Reset, Assign and Matches throw InvalidOperationException unless a subclass overrides them.
/// </summary>
internal abstract class PropertyAccessor
{
    public abstract void SetProperty(string name, object value);
    public abstract string ReadValue(object value, out bool success);
    public abstract object GetProperty(string name);
    internal virtual void Reset()
    {
        throw new System.InvalidOperationException();
    }
    internal virtual void Assign(object value)
    {
        throw new System.InvalidOperationException();
    }

    internal virtual bool Matches(object value)
    {
        throw new System.InvalidOperationException();
    }
}
