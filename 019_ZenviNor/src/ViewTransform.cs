/// <summary>
/// Holds an offset, a count and separate X and Y scale factors, starting at a zero offset, a zero
/// count and unit scale. Clone builds its copy's offset from the current X and Y rather than
/// reusing the stored offset object, and copies the other three values directly.
/// </summary>
internal sealed class ViewTransform
{
    Offset2D m_offset;
    int m_count;
    float m_scaleX;
    float m_scaleY;

    /// <summary>
    /// Initializes a new instance with default values.
    /// </summary>
    public ViewTransform()
    {
        m_offset = new Offset2D(0f, 0f);

        m_count = 0;
        m_scaleX = 1.0f;
        m_scaleY = 1.0f;
    }

    public Offset2D GetOffset()
    {
        return m_offset;
    }

    public void SetOffset(Offset2D value)
    {
        m_offset = value;
    }

    public int GetCount()
    {
        return m_count;
    }

    public void SetCount(int value)
    {
        m_count = value;
    }

    public float GetScaleX()
    {
        return m_scaleX;
    }

    public void SetScaleX(float value)
    {
        m_scaleX = value;
    }

    public float GetScaleY()
    {
        return m_scaleY;
    }

    public void SetScaleY(float value)
    {
        m_scaleY = value;
    }

    public object Clone()
    {
        var copy = new ViewTransform();
        copy.m_offset = new Offset2D(m_offset.GetX(), m_offset.GetY());
        copy.m_count = m_count;
        copy.m_scaleX = m_scaleX;
        copy.m_scaleY = m_scaleY;
        return copy;
    }
}
