/// <summary>
/// Holds a byte array payload, and the getter returns the same array reference the setter stored.
/// </summary>
internal sealed class BinaryPayloadHolder : RecordBase3 {
	private byte[] payload;

	protected internal byte[] GetPayload() {
		return payload;
	}

	protected internal void SetPayload(byte[] value) {
		payload = value;
	}
}
