/// <summary>
/// Wraps another ContextBase by handing it to the base constructor and adds nothing of its own.
/// </summary>
internal sealed class RenderSourceCopy : ContextBase {
    internal RenderSourceCopy(ContextBase source) : base(source) {
    }
}
