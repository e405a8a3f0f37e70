/// <summary>
/// Exposes a shared instance taken from DefaultsRegistry when the type initializes.
/// </summary>
internal class DefaultsHolder {
	internal static readonly DefaultsHolder Default = DefaultsRegistry.Defaults;
}
