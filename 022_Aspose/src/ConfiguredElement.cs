/// <summary>
/// Element that stores a configuration buffer next to the kind byte passed to its base.
/// </summary>
internal class ConfiguredElement : ElementBase {
    protected ByteBuffer configuration;
    /// <summary>
    /// Leaves configuration null for the subclass to assign.
    /// </summary>
    protected ConfiguredElement(byte kind) : base(kind) {
    }
    public ConfiguredElement(ByteBuffer configuration, byte kind) : base(kind) {
        this.configuration = configuration;
    }
}
