/// <summary>
/// A record base that also carries a read-only label.
/// </summary>
internal abstract class LabeledItem : RecordBase
{
    protected readonly string label;

    ///  <summary>
    /// Initializes a new instance of the <see cref="LabeledItem" /> class.
    ///  </summary>
    ///  <param name="id">The identifier.</param>
    ///  <param name="label">The label.</param>
    internal LabeledItem(long id, string label) : base(id)
    {
        this.label = label;
    }

    public string Label()
    {
        return this.label;
    }
}
