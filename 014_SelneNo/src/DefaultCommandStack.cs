/// <summary>
/// Pushes the result of Document.ddkj() onto the inherited text-style stack.
/// </summary>
internal sealed class DefaultCommandStack : ElementBase2 {
    public DefaultCommandStack() {
    }
    public void PushDefault() {
        GetTextStyles().Push(Document.ddkj());
    }
}
