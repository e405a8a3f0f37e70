/*
 * Enumerates the public instance fields declared directly on this class, casting each field's
 * value to Component.
 */
using System.Collections.Generic;
using System.Reflection;

internal sealed class DwgComponentCollection
{
    public IEnumerable<Component> Items()
    {
        FieldInfo[] fields = typeof(DwgComponentCollection).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < fields.Length; i++)
        {
            // A null field yields null, and a field of any other type throws InvalidCastException
            // when reached.
            yield return (Component)fields[i].GetValue(this);
        }
    }
}
