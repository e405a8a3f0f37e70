/*
 * Holds a single boolean attribute value that is fixed at construction, since its setter is
 * private.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;

internal sealed class BooleanRecord : DwfWhipAttribute
{
    private bool value;
    public BooleanRecord(bool value)
    {
        SetValue(value);
    }
    public bool GetValue()
    {
        return value;
    }
    private void SetValue(bool value)
    {
        this.value = value;
    }
}
