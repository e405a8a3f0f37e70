/// <summary>
/// Clears the buffer before the base read, reads text as plain strings, and seeks to the owner
/// handle before the base tail.
/// </summary>
internal sealed class SimpleObjectHandler : ConeClassObject {
	
	public override void ReadBody() {
		ClearBuffer();
		base.ReadBody();
	}
	
	
	internal override string ReadText() {
		return ReadString();
	}
	
	
	protected override void ReadTail() {
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
