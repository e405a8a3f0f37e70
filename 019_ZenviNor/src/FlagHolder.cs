/// <summary>
/// Stores one on/off flag behind get and set accessors.
/// </summary>
internal class FlagHolder : ImageBase, IToggle
{
    private bool m_enabled;

    public bool GetEnabled()
    {
        return m_enabled;
    }

    public void SetEnabled(bool value)
    {
        m_enabled = value;
    }
}
