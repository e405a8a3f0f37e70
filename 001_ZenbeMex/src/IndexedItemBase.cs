/// <summary>
/// Base for run collections whose item count is fixed when the object is constructed.
/// </summary>
internal abstract class IndexedItemBase : IRunCollection {
    private readonly int itemCount;

    internal IndexedItemBase(int itemCount) {
        this.itemCount = itemCount;
    }

    internal override int ItemCount => this.itemCount;
}
