/*
 * Holds a factory delegate, a write action, a target type and a list of names. All four are set
 * once in the constructor through private setters and exposed through public getter methods.
 */
using System;

///<summary>Provides class with delegates for performing write operations.</summary>
internal sealed class BindingDescriptor
{
    private Provider<object> factory;

    private Action<object> writeAction;

    private string[] names;

    private Type targetType;

    /// <summary>
    /// Because names is a params array, callers may list names inline or pass none; passing none
    /// gives an empty array.
    /// </summary>
    public BindingDescriptor(Provider<object> factory, Action<object> writeAction, Type targetType, params string[] names)
    {
        Factory(factory);
        WriteAction(writeAction);
        TargetType(targetType);
        // A null names array is replaced by an empty one, so Names() never returns null. The
        // factory, write action and target type are stored as given, null included.
        Names(names != null ? names : new string[0]);
    }

    public Provider<object> Factory()
    {
        return factory;
    }

    private void Factory(Provider<object> value)
    {
        factory = value;
    }

    public Action<object> WriteAction()
    {
        return writeAction;
    }

    private void WriteAction(Action<object> value)
    {
        writeAction = value;
    }

    public string[] Names()
    {
        return names;
    }

    private void Names(string[] value)
    {
        names = value;
    }

    public Type TargetType()
    {
        return targetType;
    }

    private void TargetType(Type value)
    {
        targetType = value;
    }
}
