internal abstract partial class ComponentText : Node2 {
	protected ComponentText() {
	}

	protected ComponentText(string value) {
		content = value;
	}

	public string GetText() {
		return content;
	}

	public void SetText(string value) {
		content = value;
	}

	/// <summary>
	/// A null value leaves the text unchanged, and when no text is set yet the value simply becomes
	/// it. Returns this for chaining; for example, text "b" after Prepend("a") is "ab".
	/// </summary>
	public ComponentText Prepend(string value) {
		if (value == null) {
			return this;
		}
		if (content == null) {
			content = value;
			return this;
		}
		string text = value;
		string text2 = content;
		content = text + text2;
		return this;
	}

	/// <summary>
	/// Follows the same null rules as Prepend, but puts the value after the existing text.
	/// </summary>
	public ComponentText Append(string value) {
		if (value == null) {
			return this;
		}
		if (content == null) {
			content = value;
			return this;
		}
		string text = content;
		string text2 = value;
		content = text + text2;
		return this;
	}
}
