/*
 * Reads, writes and reports the type of an object's members by name, using entries kept in a
 * string-keyed dictionary, alongside a compiled delegate held as Target. The dictionary starts
 * empty, and GetMembers exposes it directly, so the entries added there are the ones GetValue,
 * SetValue and GetMemberType look up. An unknown name makes the Dictionary indexer throw
 * KeyNotFoundException. The nested helpers adapt argument-array delegates to single-value getters,
 * setters and factories.
 */
using System;
using System.Collections.Generic;

internal sealed partial class DynamicMemberAccessor
{
    private readonly CompiledDelegate<object> target;
    private readonly IDictionary<string, MemberAccessorEntry> members;
    private DynamicMemberAccessor(CompiledDelegate<object> target)
    {
        members = new Dictionary<string, MemberAccessorEntry>();
        this.target = target;
    }

    public CompiledDelegate<object> Target
    {
        get
        {
            return target;
        }
    }

    public IDictionary<string, MemberAccessorEntry> GetMembers()
    {
        return members;
    }
    
    public object GetValue(object instance, string name)
    {
        return members[name].Getter(instance);
    }

    public void SetValue(object instance, string name, object value)
    {
        members[name].Setter(instance, value);
    }

    public Type GetMemberType(string name)
    {
        return members[name].GetValueType();
    }

    public static DynamicMemberAccessor Create(Type type, string[] names)
    {
        // Forwards to the three-argument overload with null as the middle argument.
        return Create(type, null, names);
    }

    private sealed class PropertyGetter
    {
        public ParamsFunc<object, object> Getter;
        public PropertyGetter()
        {
        }

        internal object Get(object instance)
        {
            return Getter(instance, new object[0]);
        }
    }

    private sealed class ConstructorInvoker
    {
        public IFactory<object> Factory;
        public ConstructorInvoker()
        {
        }
        internal object Construct(object[] arguments)
        {
            // The arguments are ignored, because the factory takes none.
            return Factory();
        }
    }

    private sealed class PropertySetter
    {
        public ParamsFunc<object, object> Setter;
        public PropertySetter()
        {
        }
        internal void Set(object instance, object value)
        {
            // Wraps the single value in a one-element argument array.
            Setter(instance, new object[] { value });
        }
    }
}
