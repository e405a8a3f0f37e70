/// <summary>
/// Plain record of a position, a source rectangle and size as 16-bit values, and a reference point;
/// the internal constructor sets nothing.
/// </summary>
internal sealed class PsdHeaderRecord
{
    private uint m_position;
    private short m_source_rect_left;
    private short m_source_rect_top;
    private short m_source_rect_right;
    private short m_source_rect_bottom;
    private short m_source_size_width;
    private short m_source_size_height;
    private uint m_ref_point;
    private short m_ref_point_reference_t;

    internal PsdHeaderRecord()
    {
    }
}
