/*
 * Holds an ExtensionRegistry and a PropertyBindingSet2, exposed both as typed accessors and
 * through the base class's bindings list. The constructor registers one BindingDescriptor per
 * target, pairing an untyped getter and setter with the target type and two strings. Code that
 * works through the bindings can therefore read or assign either target without knowing its type.
 * The untyped setters cast their argument, so a value of the wrong type throws
 * InvalidCastException.
 */
using System;

internal sealed class PluginRegistry : SettingsBase {
    private ExtensionRegistry firstTarget;
    private PropertyBindingSet2 secondTarget;

    public PluginRegistry()
    {
        base.bindings.Add(new BindingDescriptor(new Provider<object>(this.GetFirstTargetValue), new Action<object>(this.SetFirstTargetValue), typeof(ExtensionRegistry), new string[] { StringTable.DecodeString(2109653006), StringTable.DecodeString(2109500516) }));
        base.bindings.Add(new BindingDescriptor(new Provider<object>(this.GetSecondTargetValue), new Action<object>(this.SetSecondTargetValue), typeof(PropertyBindingSet2), new string[] { StringTable.DecodeString(2109649167), StringTable.DecodeString(2109497394) }));
    }

    public ExtensionRegistry GetFirstTarget() => 
        this.firstTarget;

    public void SetFirstTarget(ExtensionRegistry target)
    {
        this.firstTarget = target;
    }

    public PropertyBindingSet2 GetSecondTarget() => 
        this.secondTarget;

    public void SetSecondTarget(PropertyBindingSet2 target)
    {
        this.secondTarget = target;
    }

    private object GetFirstTargetValue() => 
        this.GetFirstTarget();

    private void SetFirstTargetValue(object value)
    {
        this.SetFirstTarget((ExtensionRegistry) value);
    }

    private object GetSecondTargetValue() => 
        this.GetSecondTarget();

    private void SetSecondTargetValue(object value)
    {
        this.SetSecondTarget((PropertyBindingSet2) value);
    }
}
