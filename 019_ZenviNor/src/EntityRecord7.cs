/// <summary>
/// Adds setup steps around the base entity read and write paths and stores text as plain strings.
/// </summary>
internal sealed class EntityRecord7 : CursorReader {
	
	public override void ReadBody() {
		ClearBuffer();
		base.ReadBody();
	}
	
	
	public override void Process(BitWriter5 writer) {
		// CommitBuffer runs only after the base write has finished into the buffer started here.
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}
	
	
	internal override string ReadText() {
		return ReadString();
	}
	
	
	internal override void WriteText(string text) {
		WriteString(text);
	}
	
	
	protected override void ReadTail() {
		SeekToOwnerHandle();
		base.ReadTail();
	}
	
	
	protected override void WriteFields(BitWriter5 writer) {
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
