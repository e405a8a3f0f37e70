/// <summary>
/// Matches when the two nodes obtained from the record through its two accessor methods are the
/// same object reference; recordName is not used.
/// </summary>
internal sealed class SameReferenceMatcher : LabeledValue
{
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore record, string recordName)
    {
        BaseNode node = record.__n168544f25bfbf12245078c99();
        return (object)node == (object)record.__na67759d47034f26af408083a();
    }
}
