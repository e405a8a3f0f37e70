/// <summary>
/// Produces a new Canvas2, built with false and owned by this step's owner, as the build result.
/// </summary>
internal sealed class DefaultContentBuilder2 : BuildStepBase {
    public DefaultContentBuilder2() { }

    protected override void BuildContent() {
        Canvas2 canvas = new Canvas2(false);
        canvas.SetOwner(GetOwner());
        SetResult(canvas);
    }
}
