/// <summary>
/// Exposes a shared four-item object array, typed as plain object.
/// </summary>
internal sealed class DefaultValues {
    internal static readonly object Defaults = new object[]{
        1,
        255,
        true,
        128
    };
}
