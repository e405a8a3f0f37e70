using System;

/// <summary>
/// Container for style values.
/// </summary>
internal sealed class StyleRecord
{
    #region fields

    /// <summary>
    /// Plain storage with no validation; every setter accepts any value, including a null family
    /// name.
    /// </summary>
    private string m_familyName;
    /// <summary>
    /// Weight and width are unsigned 16-bit, so each ranges from 0 to 65535.
    /// </summary>
    private UInt16 m_weight;
    private UInt16 m_width;
    /// <summary>
    /// Kind, flags and level are single bytes, ranging from 0 to 255.
    /// </summary>
    private Byte m_kind;
    private Byte m_flags;
    private Byte m_level;

    #endregion

    #region methods

    /// <summary>
    /// Gets the family name.
    /// </summary>
    internal string FamilyName()
    {
        return this.m_familyName;
    }

    /// <summary>
    /// Sets the family name.
    /// </summary>
    internal void FamilyName(string value)
    {
        this.m_familyName = value;
    }

    /// <summary>
    /// Gets the weight.
    /// </summary>
    internal UInt16 Weight()
    {
        return this.m_weight;
    }

    /// <summary>
    /// Sets the weight.
    /// </summary>
    internal void Weight(UInt16 value)
    {
        this.m_weight = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    internal UInt16 Width()
    {
        return this.m_width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    internal void Width(UInt16 value)
    {
        this.m_width = value;
    }

    /// <summary>
    /// Gets the kind.
    /// </summary>
    internal Byte Kind()
    {
        return this.m_kind;
    }

    /// <summary>
    /// Sets the kind.
    /// </summary>
    internal void Kind(Byte value)
    {
        this.m_kind = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    internal Byte Flags()
    {
        return this.m_flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    internal void Flags(Byte value)
    {
        this.m_flags = value;
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
    internal Byte Level()
    {
        return this.m_level;
    }

    /// <summary>
    /// Sets the level.
    /// </summary>
    internal void Level(Byte value)
    {
        this.m_level = value;
    }

	#endregion
}
