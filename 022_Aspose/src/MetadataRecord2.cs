/*
 * Settings record with a name, an optional integer limit and a BindingTarget kind, each exposed
 * through overloaded getter and setter methods and through a BindingDescriptor. The constructor
 * registers the three descriptors in adhe. Each descriptor pairs an object-typed getter and setter
 * with the value type and two name strings, and the limit descriptor's first name is empty.
 */
using System;

internal sealed class MetadataRecord2 : SettingsBase {
    private string name;
    private int? limit;
    private BindingTarget kind;
    public MetadataRecord2() {
        adhe.Add(new BindingDescriptor(new Provider<object>(GetNameValue), new Action<object>(SetNameValue), typeof(string), new string[2] {
            StringTable.DecodeString(2109505418),
            StringTable.DecodeString(2109500516)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetLimitValue), new Action<object>(SetLimitValue), typeof(int?), new string[2] {
            string.Empty,
            StringTable.DecodeString(2109652018)
        }));
        adhe.Add(new BindingDescriptor(new Provider<object>(GetKindValue), new Action<object>(SetKindValue), typeof(BindingTarget), new string[2] {
            StringTable.DecodeString(2109654903),
            StringTable.DecodeString(2109652026)
        }));
    }
    public string Name() {
        return name;
    }
    public void Name(string value) {
        name = value;
    }
    public int? Limit() {
        return limit;
    }
    public void Limit(int? value) {
        limit = value;
    }
    public BindingTarget Kind() {
        return kind;
    }
    public void Kind(BindingTarget value) {
        kind = value;
    }
    private object GetNameValue() {
        return Name();
    }
    /// <summary>
    /// This setter and the two below cast their argument: a value of the wrong type throws
    /// InvalidCastException, and null is accepted for the name and the limit but throws
    /// NullReferenceException when unboxed as BindingTarget.
    /// </summary>
    private void SetNameValue(object value) {
        Name((string)value);
    }
    private object GetLimitValue() {
        return Limit();
    }
    private void SetLimitValue(object value) {
        Limit((int?)value);
    }
    private object GetKindValue() {
        return Kind();
    }
    private void SetKindValue(object value) {
        Kind((BindingTarget)value);
    }
}
