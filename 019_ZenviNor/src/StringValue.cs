/// <summary>
/// Mutable holder for one string. GetValueObject and GetText both return it, and SetText replaces
/// it with no null check.
/// </summary>
internal sealed class StringValue : PropertyBase
{
    private string text;
    public StringValue(string a)
    {
        this.text = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValueObject()
    {
        StringValue local = this;
        return local.text;
    }
    public string GetText()
    {
        StringValue local = this;
        return local.text;
    }
    public void SetText(string a)
    {
        this.text = a;
    }
}
