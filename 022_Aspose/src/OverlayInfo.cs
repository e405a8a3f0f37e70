/// <summary>
/// Exposes an int count and a bool flag to SettingsBase through binding descriptors added to adhe.
/// Each descriptor pairs boxing getter and setter delegates with the value type and two names.
/// </summary>
internal sealed class OverlayInfo : SettingsBase
{
    private int count;

    private bool enabled;

    public OverlayInfo()
    {
        this.adhe.Add(
            new BindingDescriptor(
                this.GetCountValue,
                this.SetCountValue,
                typeof(int),
                new string[] { "number_of_subsequent_dup_locations", "g" }));
        this.adhe.Add(new BindingDescriptor(this.GetEnabledValue, this.SetEnabledValue, typeof(bool), new string[] { "useDirectionVectorOnly", "h" }));
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int a)
    {
        this.count = a;
    }
    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool a)
    {
        this.enabled = a;
    }

    private object GetCountValue()
    {
        return this.GetCount();
    }

    private void SetCountValue(object a)
    {
        // Unboxing requires an exactly boxed int; a boxed long or short passed here throws
        // InvalidCastException.
        this.SetCount((int)a);
    }

    private object GetEnabledValue()
    {
        return this.GetEnabled();
    }

    private void SetEnabledValue(object a)
    {
        this.SetEnabled((bool)a);
    }
}
