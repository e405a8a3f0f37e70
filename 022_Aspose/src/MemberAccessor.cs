/*
 * Reads and writes named members of an object through a dictionary from name to TypeMapping.
 * GetValue runs the mapping's forward converter on the target, SetValue runs its reverse converter
 * with the new value, and GetMemberType reports the mapping's target type. The constructor is
 * private, so instances come from Create; the public overload passes a null MethodBase on to
 * another overload. The nested holder classes each carry a single delegate field.
 */
using System;
using System.Reflection;

internal sealed partial class MemberAccessor {
    private readonly VariadicCallback<object> wrapper;
    private readonly System.Collections.Generic.IDictionary<string, TypeMapping> members;
    private MemberAccessor(VariadicCallback<object> wrapper) {
        members = new System.Collections.Generic.Dictionary<string, TypeMapping>();
        this.wrapper = wrapper;
    }

    public VariadicCallback<object> Wrapper {
        get { return wrapper; }
    }

    public System.Collections.Generic.IDictionary<string, TypeMapping> GetMembers() {
        return members;
    }

    /// <summary>
    /// An unknown name makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public object GetValue(object target, string name) {
        return GetMembers()[name].ForwardConverter.Invoke(target);
    }

    public void SetValue(object target, string name, object value) {
        GetMembers()[name].ReverseConverter.Invoke(target, value);
    }

    public System.Type GetMemberType(string name) {
        return GetMembers()[name].TargetType();
    }

    public static MemberAccessor Create(System.Type type, string[] memberNames) {
        return Create(type, (MethodBase)null, memberNames);
    }

    private sealed class GetterHolder {
        public Supplier<object> Getter;
        public GetterHolder() {
        }
    }

    private sealed class SetterHolder {
        public ParamFactory<object, object> Setter;
        public SetterHolder() {
        }
    }

    private sealed class ConverterHolder {
        public ParamFactory<object, object> Converter;
        public ConverterHolder() {
        }
    }
}
