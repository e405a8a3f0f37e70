/// <summary>
/// Plain holder of a 16-bit code and two byte fields, level and flags, with a getter and a setter
/// for each. Nothing is validated, and all three start at zero.
/// </summary>
internal sealed class StyleRecord
{
    #region PRIVATE_FIELD

    private ushort code;
    private byte level;
    private byte flags;
    #endregion

    #region METHODS

    #region Getters/Setters

    public ushort GetCode()
    {
        return code;
    }

    public void SetCode(ushort value)
    {
        code = value;
    }

    public byte GetLevel()
    {
        return level;
    }

    public void SetLevel(byte value)
    {
        level = value;
    }

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }
    #endregion
    #endregion
}
