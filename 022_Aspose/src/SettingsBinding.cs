/*
 * Exposes a TextItemModel through a getter and setter descriptor registered under two keys in the
 * inherited adhe list. It reports a count from the model or, when no model is set, from a stored
 * value.
 */
using System.Collections.Generic;
internal sealed class SettingsBinding : SettingsBase {
private TextItemModel settings;

public SettingsBinding() : base() {
List<BindingDescriptor> descriptors = adhe;
Provider<object> getter = new Provider<object>(GetSettingsValue);
System.Action<object> setter = new System.Action<object>(SetSettingsValue);
System.Type valueType = typeof(TextItemModel);
string[] keys = new string[2];
keys[0] = StringTable.DecodeString(2109651642);
keys[1] = StringTable.DecodeString(2109500516);
descriptors.Add(new BindingDescriptor(getter, setter, valueType, keys));
}

public TextItemModel Settings() {
return settings;
}

public void Settings(TextItemModel value) {
settings = value;
}

public int ResolveCount() {
if (Settings() != null) {
return Settings().GetCount();
}
// Without a model, the value stored under the second key is unboxed as int, so it must hold a
// boxed int.
return (int)atim()[StringTable.DecodeString(2109500516)];
}

private object GetSettingsValue() {
return Settings();
}

private void SetSettingsValue(object value) {
Settings((TextItemModel)value);
}
}
