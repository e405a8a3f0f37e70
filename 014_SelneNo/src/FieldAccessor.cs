/*
 * Immutable holder that pairs a FieldInfo with the object it belongs to and a read-only flag. The
 * class only stores and reports the flag; it reads and writes no field itself.
 */
using System.Reflection;

internal sealed class FieldAccessor
{
    private readonly FieldInfo fieldInfo;
    private readonly object instance;
    private readonly bool isReadOnly;

    public FieldAccessor(FieldInfo fieldInfo, object instance, bool isReadOnly)
    {
        this.fieldInfo = fieldInfo;
        this.instance = instance;
        this.isReadOnly = isReadOnly;
    }

    public FieldInfo GetFieldInfo()
    {
        return this.fieldInfo;
    }

    public object GetInstance()
    {
        return this.instance;
    }

    public bool IsReadOnly()
    {
        return this.isReadOnly;
    }
}
