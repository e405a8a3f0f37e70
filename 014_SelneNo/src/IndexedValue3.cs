/// <summary>
/// Holds a 16-bit index and two byte values, level and mode, with plain getters and setters and no
/// range checks; all three start at zero until set.
/// </summary>
internal sealed class IndexedValue3
{
    #region Fields

    private ushort index;

    private byte level;

    private byte mode;

    #endregion

    #region Public Methods

    public ushort GetIndex()
    {
        return this.index;
    }

    public void SetIndex(ushort value)
    {
        this.index = value;
    }

    public byte GetLevel()
    {
        return this.level;
    }

    public void SetLevel(byte value)
    {
        this.level = value;
    }

    public byte GetMode()
    {
        return this.mode;
    }

    public void SetMode(byte value)
    {
        this.mode = value;
    }

    #endregion
}
