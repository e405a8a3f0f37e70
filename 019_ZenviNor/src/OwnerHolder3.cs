/// <summary>
/// Holds one ValueHolder13 reference; the private object-typed accessors forward to the typed ones
/// and cast on set, so a value of another type throws InvalidCastException.
/// </summary>
internal sealed class OwnerHolder3 : ComponentBase2
{
    private ValueHolder13 owner;
    public ValueHolder13 GetOwner()
    {
        return this.owner;
    }
    public void SetOwner(ValueHolder13 value)
    {
        owner = value;
    }
    private object GetOwnerObject()
    {
        return this.GetOwner();
    }
    private void SetOwnerObject(object value)
    {
        this.SetOwner((ValueHolder13)value);
    }
}
