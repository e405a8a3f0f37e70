/*
 * Bundles a value factory, a callback taking an object, an element type and a list of names. Each
 * field is set once in the constructor through private setters and read back through the public
 * getters.
 */
using System;

internal class ActionBinding
{
    private ValueFactory<object> target;
    private Action<object> callback;
    private string[] names;
    private Type elementType;

    public ActionBinding(ValueFactory<object> value, Action<object> object2, Type type, params string[] providedNames)
    {
        SetTarget(value);
        SetCallback(object2);
        SetElementType(type);
        // A caller can still pass null explicitly despite params. That null is replaced with an
        // empty array, so GetNames never yields null.
        SetNames(providedNames != null ? providedNames : new string[0]);
    }

    public ValueFactory<object> GetTarget()
    {
        return target;
    }

    private void SetTarget(ValueFactory<object> value)
    {
        target = value;
    }

    public Action<object> GetCallback()
    {
        return callback;
    }

    private void SetCallback(Action<object> value)
    {
        callback = value;
    }

    public string[] GetNames()
    {
        return names;
    }

    private void SetNames(string[] value)
    {
        names = value;
    }

    public Type GetElementType()
    {
        return elementType;
    }

    private void SetElementType(Type type)
    {
        elementType = type;
    }
}
