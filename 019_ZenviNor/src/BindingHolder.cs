/// <summary>
/// Holds one NamedValue2 and one TextIndexEntry behind typed getters and setters. The private
/// object-typed accessors call those same methods and cast on set, so passing a non-null value of
/// another type throws InvalidCastException instead of storing it.
/// </summary>
internal sealed class BindingHolder:ComponentBase2
{
private NamedValue2 primary;
private TextIndexEntry secondary;
public NamedValue2 GetPrimary()
=>this.primary;
public void SetPrimary(NamedValue2 value)
{
this.primary=value;
}
public TextIndexEntry GetSecondary()
=>this.secondary;
public void SetSecondary(TextIndexEntry value)
{
this.secondary=value;
}
private object GetPrimaryValue()
=>this.GetPrimary();
private void SetPrimaryValue(object value)
{
this.SetPrimary((NamedValue2)value);
}
private object GetSecondaryValue()
=>this.GetSecondary();
private void SetSecondaryValue(object value)
{
this.SetSecondary((TextIndexEntry)value);
}
}
