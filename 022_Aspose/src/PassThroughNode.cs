/// <summary>
/// BlendBase subtype with no fields and only a parameterless constructor.
/// </summary>
internal sealed class PassThroughNode : BlendBase {
    public PassThroughNode() {
    }
}
