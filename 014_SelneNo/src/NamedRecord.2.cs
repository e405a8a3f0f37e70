/*
 * Binary record holding a name, an index and a PrefixedValue payload. The public constructor and
 * SetPayload reject a null payload. ReadPayload writes to the container: a big-endian 32-bit
 * constant, the name as a Unicode string, the payload, then the index as a big-endian int32.
 * GetMinPayloadSize sums the matching sizes on top of the base GetSize.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class NamedRecord : WmfObjectBase {
	[Serialized]
	private PrefixedValue payload;
	[Serialized]
	private string name;
	[Serialized]
	private int index;
	[DefaultConstructor]
	private protected NamedRecord() {
	}
	public NamedRecord(PrefixedValue a, PrefixedValue b) : base(a) {
		if (b == null) {
			throw new System.ArgumentNullException(StringTable.GetString(1522728965));
		}
		payload = b;
	}
	public override int GetPayloadSize() {
		return 1919249509;
	}
	public string GetName() {
		return name;
	}
	public void SetName(string a) {
		name = a;
	}
	public PrefixedValue GetPayload() {
		return payload;
	}
	public void SetPayload(PrefixedValue a) {
		if (a == null) {
			throw new System.ArgumentNullException(StringTable.GetString(1522728974));
		}
		payload = a;
	}
	public int GetIndex() {
		return index;
	}
	public void SetIndex(int a) {
		index = a;
	}
	public override int GetMinPayloadSize() {
		// The final 4 covers the index int32 written last; payload must be set, or payload.GetSize
		// throws.
		return GetSize() + payload.GetSize() + PsdStrings.GetUnicodeStringSize(GetName()) + 4;
	}
	protected override void ReadPayload(StreamContainer a) {
		// Writes the same constant that GetPayloadSize returns, in big-endian order.
		a.Write(BigEndianConverter.GetBytesBigEndianInt32(1919249509));
		PsdStrings.WriteUnicodeString(a, GetName());
		payload.WriteTo(a);
		a.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIndex()));
	}
}
