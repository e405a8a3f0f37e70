/// <summary>
/// Mutable holder for a sample format, a data source, an offset and a byte array, with plain
/// getters and setters. Nothing is validated, and the fields start null or 0.
/// </summary>
internal sealed class ReaderState {
    private SampleFormat context;
    private DataSource source;
    private int offset;
    private byte[] data;

    public ReaderState() {
    }

    public SampleFormat GetContext() {
        return context;
    }

    public void SetContext(SampleFormat value) {
        context = value;
    }

    public DataSource GetSource() {
        return source;
    }

    public void SetSource(DataSource value) {
        source = value;
    }

    public int GetOffset() {
        return offset;
    }

    public void SetOffset(int value) {
        offset = value;
    }

    public byte[] GetData() {
        return data;
    }

    public void SetData(byte[] value) {
        data = value;
    }
}
