internal sealed partial class WildcardSelector : IndexRange2 {
	/// <summary>
	/// Single shared instance, constructed with -1 and -1, that GetInstance returns.
	/// </summary>
	private static readonly WildcardSelector instance = new WildcardSelector(-1, -1);

	/// <summary>
	/// Maps this selector to the asterisk token.
	/// </summary>
	public override StepTokenKind CreateHandle() {
		return StepTokenKind.Asterisk;
	}

	public override string ToString() {
		return ResourceStrings2.GetString(-923336345);
	}

	public static WildcardSelector GetInstance() {
		return instance;
	}
}
