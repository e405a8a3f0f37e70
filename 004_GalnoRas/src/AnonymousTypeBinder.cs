/// <summary>
/// Builds anonymous objects whose fields are declared one by one before any instance exists.
/// Invoke8 with no arguments gives a constructor binding that carries an empty FieldDictionary.
/// Invoke5 adds each new field name to that dictionary with the next slot index. InvokeMember
/// builds an AnonymousObject with one slot per field defined so far, or reads a slot by index. The
/// setter writes a slot the same way.
/// </summary>
internal sealed class AnonymousTypeBinder : DynamicInvokerBase
{
    /// <summary>
    /// Compared by reference: InvokeMember tells a constructor call from a field read because field
    /// members are boxed int indexes, never this object.
    /// </summary>
    private static readonly object constructorMarker = new object();

    internal static readonly DynamicInvokerBase Instance = new AnonymousTypeBinder();

    internal override InvocationBase Invoke8(TypeMapping[] arguments)
    {
        // Only a parameterless constructor binds; any arguments give null.
        if (arguments.Length == 0)
        {
            return new InvocationBase(this, constructorMarker, BindingKind.Constructor, new FieldDictionary<object>(), typeof(AnonymousObject));
        }
        return null;
    }

    internal override InvocationBase Invoke5(object target, string name, TypeMapping mapping)
    {
        FieldDictionary<object> obj = (FieldDictionary<object>)target;
        // Field names are unique within an anonymous type, so a second definition throws instead
        // of replacing the first.
        if (obj.ContainsKey(name))
        {
            throw new AggregationException(string.Format("Can not redefine field '{0}' on anonymous type.", name));
        }
        // When the mapping's flag is set, TypedValueFactory rebuilds it from that same mapping's
        // values.
        if (mapping.__n95e6b61305577f8ae9408f73())
        {
            mapping = TypedValueFactory.Create(mapping.__n4f6d35719f9a77244a2c6c2b(), mapping.GetConstantValue(), mapping.GetDefaultValue());
        }
        // The slot index is the count before adding, so fields get 0, 1, 2 in the order they are
        // defined; for example, the third field gets index 2.
        int count = obj.Count;
        InvocationBase invocation = new InvocationBase(this, count, BindingKind.Field, mapping);
        obj.Add(name, invocation);
        return invocation;
    }

    internal override object InvokeMember(InvocationBase invocation, object member, object target)
    {
        if (member == constructorMarker)
        {
            return new AnonymousObject(((FieldDictionary<object>)invocation.GetOptions().GetConstantValue()).Count);
        }
        // Any other member is the boxed slot index that Invoke5 assigned.
        int index = (int)member;
        return ((AnonymousObject)target).aerv()[index];
    }

    internal override void __nb67145e02759dab03860daac(InvocationBase invocation, object member, object target, object value)
    {
        int index = (int)member;
        ((AnonymousObject)target).aerv()[index] = value;
    }

    public override bool __n712786caee8c7f2fa8c7c5fe(System.Type type)
    {
        bool result = type == typeof(AnonymousObject);
        return result;
    }
}
