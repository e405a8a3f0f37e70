/*
 * Mutable holder for a packet's title, two byte arrays, an int length and a long start and end
 * position. Each value has a getter method and a setter overload of the same name. Nothing is
 * validated, so the length and positions need not match either array.
 */
#nullable enable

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
        return that.title;
    }

    public void Title(string value) {
        title = value;
    }

    public byte[] Data() {
        Packet2 that = this;
        return that.data;
    }

    public void Data(byte[] value) {
        data = value;
    }

    public int Length() {
        Packet2 that = this;
        return that.length;
    }

    public void Length(int value) {
        length = value;
    }

    public long Start() {
        Packet2 that = this;
        return that.start;
    }

    public void Start(long value) {
        start = value;
    }

    public long End() {
        Packet2 that = this;
        return that.end;
    }

    public void End(long value) {
        end = value;
    }

    public byte[] Payload() {
        Packet2 that = this;
        return that.payload;
    }

    public void Payload(byte[] value) {
        payload = value;
    }
}
