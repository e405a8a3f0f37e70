/// <summary>
/// Wraps a byte array that callers can read or replace as a whole.
/// </summary>
internal sealed class ByteBuffer {
private byte[] data;

internal ByteBuffer(byte[] data) {
this.data = data;
}

public byte[] GetData() {
return data;
}

public void SetData(byte[] data) {
this.data = data;
}
}
