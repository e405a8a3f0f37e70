/// <summary>
/// Holds a name together with a position and a length.
/// </summary>
internal sealed class SourceSpan
{
    /// <summary>
    /// Initializes this class with supplied values.
    /// </summary>
    internal SourceSpan(string contentType, int converterId, int odfType)
    {
        // The name must be given; the position and length are stored without checks.
        ArgumentGuard.Require((object)contentType, StringTable2.Lookup(-2076914704));

        m_contentType = contentType;
        m_converterId = converterId;
        m_odfType = odfType;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    internal string GetName()
    {
        return m_contentType;
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    internal int GetPosition()
    {
        return m_converterId;
    }

    /// <summary>
    /// Only the position can change after construction; the name and length are fixed.
    /// </summary>
    internal void SetPosition(int value)
    {
        m_converterId = value;
    }

    internal int GetLength()
    {
        return m_odfType;
    }

    private readonly string m_contentType;
    private int m_converterId;
    private readonly int m_odfType;
}
