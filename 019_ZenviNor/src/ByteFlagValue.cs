/// <summary>
/// A ByteValueNode that also carries a boolean flag fixed at construction, and reports
/// DataKind3.ByteFlag as its descriptor.
/// </summary>
internal sealed class ByteFlagValue : ByteValueNode {
    internal ByteFlagValue(byte value, bool enabled) : base(value) => this.SetEnabled(enabled);
    internal bool IsEnabled() => this.enabled;
    private void SetEnabled(bool value) => this.enabled = value;
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override DataKind3 GetDescriptor() => DataKind3.ByteFlag;

    private bool enabled;
}
