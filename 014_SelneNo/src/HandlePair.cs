internal sealed partial class HandlePair : ValueNodeBase {
	/// <summary>
	/// Both handles are readonly, so they can be set only during construction, and the getters
	/// below always return those same values.
	/// </summary>
	private readonly OptionKind3 firstHandle;
	private readonly OptionKind3 secondHandle;

	internal static HandlePair Create(ValueBase value) {
		return new HandlePair(value);
	}

	public OptionKind3 FirstHandle() {
		return firstHandle;
	}

	public OptionKind3 SecondHandle() {
		return secondHandle;
	}
}
