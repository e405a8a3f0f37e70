/// <summary>
/// Immutable holder for one bool, fixed at construction and read back through GetEnabled.
/// </summary>
internal sealed class BoolOption : EmptyBase {
    private readonly bool enabled;

    internal BoolOption(bool enabled) => this.enabled = enabled;

    internal bool GetEnabled() => this.enabled;
}
