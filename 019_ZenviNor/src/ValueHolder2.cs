/// <summary>
/// Holds a BindingSlots, an ItemGroupHolder and a nullable flag, each with a typed getter and
/// setter. Private object-typed wrappers forward to those accessors, casting on the way in, so
/// passing a value of another type throws InvalidCastException, and a null passed to SetFlagValue
/// leaves the flag null rather than false.
/// </summary>
internal sealed class ValueHolder2 : ComponentBase2
{
    private BindingSlots primary;

    private ItemGroupHolder secondary;

    private bool? flag;

    public BindingSlots GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(BindingSlots value)
    {
        this.primary = value;
    }

    public ItemGroupHolder GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(ItemGroupHolder value)
    {
        this.secondary = value;
    }

    public bool? GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool? value)
    {
        this.flag = value;
    }

    private object GetPrimaryValue()
    {
        return this.GetPrimary();
    }

    private void SetPrimaryValue(object value)
    {
        this.SetPrimary((BindingSlots) value);
    }

    private object GetSecondaryValue()
    {
        return this.GetSecondary();
    }

    private void SetSecondaryValue(object value)
    { 
        this.SetSecondary((ItemGroupHolder) value);
    }

    private object GetFlagValue()
    {
        return this.GetFlag();
    }

    private void SetFlagValue(object value)
    {
        this.SetFlag((bool?) value);
    }
}
