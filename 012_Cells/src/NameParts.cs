/// <summary>
/// Numeric custom format carrying a prefix, suffix, tail and flag on top of the base format state.
/// CopyFrom copies the four fields only when the source is also a NameParts, and Reset clears them.
/// CheckFormat returns -1 when the flag is set or a prefix or suffix exists. Otherwise it returns 0
/// if the arrz() text is null or holds only '#', '.' and '0', and -1 on any other character; for
/// example, "#0.00" gives 0 and "#,##0" gives -1.
/// </summary>
internal sealed class NameParts : CustomFormat {
	private string prefix;
	private string suffix;
	private string tail;
	private bool flagged;
	internal override CustomFormat Clone() {
		NameParts clone = new NameParts();
		clone.CopyFrom(this);
		return clone;
	}
	internal override void CopyFrom(CustomFormat a) {
		base.CopyFrom(a);
		if (a is NameParts) {
			NameParts other = (NameParts)a;
			this.prefix = other.prefix;
			this.suffix = other.suffix;
			this.tail = other.tail;
			this.flagged = other.flagged;
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override CellValueType GetKind() {
		return CellValueType.IsNumeric;
	}
	public override int CheckFormat() {
		if (this.flagged || this.suffix != null || this.prefix != null) {
			return -1;
		}
		string text = this.arrz();
		if (text == null) {
			return 0;
		}
		for (int i = text.Length - 1; i > -1; i--) {
			char c = text[i];
			if (c != '#') {
				switch (c) {
				case '.':
					continue;
				case '0':
					continue;
				}
				return -1;
			}
		}
		return 0;
	}
	internal override void Reset() {
		base.Reset();
		this.prefix = null;
		this.suffix = null;
		this.tail = null;
		this.flagged = false;
	}
	internal void SetPrefix(string a) {
		this.prefix = a;
	}
	public string GetPrefix() {
		return this.prefix;
	}
	internal void SetSuffix(string a) {
		this.suffix = a;
	}
	public string GetSuffix() {
		return this.suffix;
	}
	internal void SetFlagged(bool a) {
		this.flagged = a;
	}
	public bool IsFlagged() {
		return this.flagged;
	}
	internal void SetTail(string a) {
		this.tail = a;
	}
	public string GetTail() {
		return this.tail;
	}
}
