/// <summary>
/// Node in a singly linked chain of text segments, each tagged with a key and a kind. Append works
/// only on the tail. Text with the same key and kind is concatenated into the tail, which is
/// returned; otherwise a new node is linked and returned as the new tail.
/// </summary>
internal sealed class SegmentNode {
	private readonly BoolPair kind;
	private readonly string key;
	private string value;
	private SegmentNode next;
	#region Constructors
	public SegmentNode(string value, string key, BoolPair kind) {
		this.value = value;
		this.key = key;
		this.kind = kind;
	}
	#endregion
	public string GetValue() {
		return value;
	}
	public string GetKey() {
		return key;
	}
	public bool HasKey() {
		return !string.IsNullOrEmpty(GetKey());
	}
	public SegmentNode GetNext() {
		return next;
	}
	public bool IsLast() {
		return GetNext() == null;
	}
	public BoolPair GetKind() {
		return kind;
	}
	public SegmentNode Append(string text) {
		return Append(text,null,BoolPair.None);
	}
	public SegmentNode Append(string text, string key) {
		return Append(text,key,BoolPair.None);
	}
	public SegmentNode Append(string text, BoolPair kind) {
		return Append(text,null,kind);
	}
	public SegmentNode Append(string text, string key, BoolPair kind) {
		if(!IsLast()) {
			throw new System.InvalidOperationException();
		} 
		// Keys compare by string equality, so null and empty differ here although HasKey treats
		// both as no key.
		if(GetKind() == kind && GetKey() == key) {
			value += text;
			return this;
		} 
		next = new SegmentNode(text,key,kind);
		return next;
	}
}
