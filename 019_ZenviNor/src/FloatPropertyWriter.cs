/// <summary>
/// Stores a width or a height float through the base SetValue, each under its own fixed
/// resource-string key.
/// </summary>
internal sealed class FloatPropertyWriter : NamedEntityBase
{
    public void WriteWidth(float value)
    {
        SetValue(ResourceStrings2.GetString(-923301025), value);
    }

    public void WriteHeight(float value)
    {
        SetValue(ResourceStrings2.GetString(-923301044), value);
    }
}
