/// <summary>
/// Base for types that return their options as an AffineMatrix8.
/// </summary>
internal abstract class OptionProvider {

	internal abstract AffineMatrix8 GetOptions();
}
