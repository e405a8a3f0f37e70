using System;

/// <summary>
/// Class TargetBinder.
/// Registers a binding for its target value.
/// </summary>
internal sealed class TargetBinder : SettingsBase
{
    /// <summary>
    /// Setting holder that registers a single binding. It exposes target as an untyped getter and
    /// setter under a name taken from the string table.
    /// </summary>
    private ValueContainer target;

    /// <summary>
    /// Initializes a new instance of the <see cref="TargetBinder"/> class.
    /// </summary>
    public TargetBinder()
    {
        adhe.Add(new BindingDescriptor(
            new Provider<object>(GetTargetObject),
            new Action<object>(SetTargetObject),
            typeof(ValueContainer),
            new string[] { StringTable.DecodeString(2109651544) }));
    }

    /// <summary>Gets the target.</summary>
    /// <value>The target.</value>
    public ValueContainer GetTarget()
    {
        return target;
    }

    /// <summary>Sets the target.</summary>
    /// <value>The target.</value>
    public void SetTarget(ValueContainer value)
    {
        target = value;
    }

    private object GetTargetObject()
    {
        return GetTarget();
    }

    private void SetTargetObject(object value)
    {
        // The cast throws InvalidCastException if the bound value is not a ValueContainer.
        SetTarget((ValueContainer)value);
    }
}
