/// <summary>
/// Mutable holder of two integers, a short flags value and a byte payload, each behind a plain
/// getter and setter pair; the payload array is stored and returned by reference, not copied.
/// </summary>
internal sealed class ItemData {
    private int m_vertices;

    private int m_rotation;

    private short m_hasColor;

    private byte[] m_data;

    public int GetFirstIndex() { return m_vertices; }

    public void SetFirstIndex(int value) {
        m_vertices = value;
    }

    public int GetSecondIndex() { return m_rotation; }

    public void SetSecondIndex(int value) {
        m_rotation = value;
    }

    public short GetFlags() { return m_hasColor; }

    public void SetFlags(short value) {
        m_hasColor = value;
    }

    public byte[] GetPayload() { return m_data; }

    public void SetPayload(byte[] value) {
        m_data = value;
    }
}
