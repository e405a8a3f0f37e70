/// <summary>
/// Creates one default component handler bound to itself at construction and returns that same
/// handler from GetInner.
/// </summary>
internal sealed class ContextOwner2 : DataWriterBase {
    private readonly ShapeRenderer9 inner;
    public ContextOwner2() {
        inner = new DefaultComponentHandler(this);
    }
    public override ShapeRenderer9 GetInner() {
        return inner;
    }
}
