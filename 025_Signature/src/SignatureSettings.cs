/// <summary>
/// Holds an offset, a label and a SignatureDataCollection style through plain get/set pairs. The
/// constructor creates a new style collection, so GetStyle returns non-null until SetStyle replaces
/// it.
/// </summary>
internal sealed class SignatureSettings
{
    #region FIELDS

    private long offset;

    private string label;

    private SignatureDataCollection style;

    #endregion

    #region CTORS

    public SignatureSettings()
    {
        style = new SignatureDataCollection();
    }

    #endregion

    #region PROPERTIES

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public SignatureDataCollection GetStyle()
    {
        return style;
    }

    public void SetStyle(SignatureDataCollection value)
    {
        style = value;
    }

    #endregion
}
