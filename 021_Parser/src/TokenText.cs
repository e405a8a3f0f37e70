/// <summary>
/// Text item of kind ItemKind.Text whose string is never null, because null becomes empty.
/// </summary>
internal sealed class TokenText : ReaderBase {
	private string text;
	#region Constructors
	public TokenText(string text) :base(ItemKind.Text) {
		SetText(text ?? string.Empty);
	}
	#endregion
	public string GetText() {
		return text;
	}
	private void SetText(string value) {
		text = value;
	}
}
