/// <summary>
/// Builds a RecordBase4 from an existing instance through the base constructor and adds no members.
/// </summary>
internal sealed class SizedElement : RecordBase4 {
    public SizedElement(RecordBase4 source) : base(source) {
    }
}
