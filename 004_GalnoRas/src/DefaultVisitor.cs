/// <summary>
/// Shared singleton region: Transform returns the same instance unchanged, and ApplyTransform
/// clears the target.
/// </summary>
internal sealed class DefaultVisitor : Region2 {
    private static readonly DefaultVisitor instance = new DefaultVisitor();
    public override void ApplyTransform(ISettingsApplier visitable) {
        visitable.Clear();
    }
    public override Region2 Transform(TransformMatrix matrix) {
        return this;
    }
    public static DefaultVisitor GetInstance() {
        return instance;
    }
}
