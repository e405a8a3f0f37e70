#nullable enable

/// <summary>
/// Plain holder with paired getter and setter methods. Nothing ties Length, Start or End to the
/// arrays, so callers keep them consistent. Setters store the given array reference without copying
/// or null checks.
/// </summary>
internal sealed class Packet2
{
    private string title;
    private byte[] data;
    private int length;
    private long start;
    private long end;
    private byte[] payload;

    public string Title() {
        Packet2 that = this;
        string result = that.title;
        return result;
    }

    public void Title(string value) {
        title = value;
    }

    public byte[] Data() {
        Packet2 that = this;
        byte[] result = that.data;
        return result;
    }

    public void Data(byte[] value) {
        data = value;
    }

    public int Length() {
        Packet2 that = this;
        int result = that.length;
        return result;
    }

    public void Length(int value) {
        length = value;
    }

    public long Start() {
        Packet2 that = this;
        long result = that.start;
        return result;
    }

    public void Start(long value) {
        start = value;
    }

    public long End() {
        Packet2 that = this;
        long result = that.end;
        return result;
    }

    public void End(long value) {
        end = value;
    }

    public byte[] Payload() {
        Packet2 that = this;
        byte[] result = that.payload;
        return result;
    }

    public void Payload(byte[] value) {
        payload = value;
    }
}
