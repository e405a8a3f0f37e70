/// <summary>
/// Stores an AffineMatrix7 target; IsReady returns inherited flag 13 through GetFlag.
/// </summary>
internal sealed class TargetHolder2 : ContextBase3
{
    private AffineMatrix7 target;

    public bool IsReady() {
        return this.GetFlag(13);
    }

    public AffineMatrix7 GetTarget() {
        return target;
    }

    public void SetTarget(AffineMatrix7 value) {
        target = value;
    }
}
