internal sealed partial class OptionBuilder : ConvertingEventArgs {
	/// <summary>
	/// Default and Alternate builders carry only a name and a kind.
	/// </summary>
	internal static OptionBuilder CreateDefault(string name) {
		return new OptionBuilder(name, ChangeKind2.Default);
	}
	internal static OptionBuilder CreateAlternate(string name) {
		return new OptionBuilder(name, ChangeKind2.Alternate);
	}
	/// <summary>
	/// A Custom builder also gets its page index set, and then its format scope.
	/// </summary>
	internal static OptionBuilder CreateWithValues(string name, ChangeScope scope, int pageIndex) {
		OptionBuilder builder = new OptionBuilder(name, ChangeKind2.Custom);
		builder.SetPageIndex(pageIndex);
		builder.SetFormat(scope);
		return builder;
	}
}
