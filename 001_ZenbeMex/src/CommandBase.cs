/*
 * Abstract command with a duration and an owner that are set once in the constructor; subclasses
 * supply Run, and Accepts rejects every record unless it is overridden.
 */
using ZenbeMex;

internal abstract class CommandBase {
    private readonly float duration;
    private readonly IStrokeOptions owner;
    public abstract void Run();
    protected CommandBase(float duration, IStrokeOptions owner) {
        this.duration = duration;
        this.owner = owner;
    }
    public float GetDuration() {
        return duration;
    }
    public IStrokeOptions GetOwner() {
        return owner;
    }
    public virtual bool Accepts(NodeRecord record) {
        return false;
    }
}
