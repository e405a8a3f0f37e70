/// <summary>
/// WriteOwnerHandles reads one count value and keeps it only in a local; PrepareParameters writes a
/// single 64-bit zero through reader.
/// </summary>
internal sealed class ViewportResetter : AcshHistoryObject
{
    protected override void WriteOwnerHandles()
    {
        int flags = ReadCount();
    }

    protected override void PrepareParameters()
    {
        reader.WriteInt64(0);
    }
}
