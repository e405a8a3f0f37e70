/// <summary>
/// Mutable struct holding two ArgumentList3 values; assigning it copies the struct, so setting a
/// copy leaves the original unchanged.
/// </summary>
internal struct ChannelPair
{
    private ArgumentList3 m_first;
    private ArgumentList3 m_second;

    internal ArgumentList3 First() { return m_first; }
    internal void First(ArgumentList3 value) { m_first = value; }

    internal ArgumentList3 Second() { return m_second; }
    internal void Second(ArgumentList3 value) { m_second = value; }
}
