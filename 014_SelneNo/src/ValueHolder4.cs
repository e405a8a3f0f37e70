/// <summary>
/// Holds a setting entry.
/// </summary>
internal sealed class ValueHolder4 : ElementContainer
{
    private SettingEntry value;

    public SettingEntry GetValue() => value;

    public void SetValue(SettingEntry value) => this.value = value;

    /// <summary>
    /// These object-typed wrappers delegate to the typed pair; SetValueObject casts, so an argument
    /// of another type throws.
    /// </summary>
    private object GetValueObject() => GetValue();

    private void SetValueObject(object value) => SetValue((SettingEntry) value);
}
