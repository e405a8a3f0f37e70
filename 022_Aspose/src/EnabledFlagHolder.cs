/// <summary>
/// Pixel converter holding a single enabled flag, false until set.
/// </summary>
internal sealed class EnabledFlagHolder : PixelConverterBase {
    private bool enabled;
    public EnabledFlagHolder() {
    }
}
