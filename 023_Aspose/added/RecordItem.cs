/// <summary>
/// RecordItem as its callers hand it on; they call no member of it, so it holds none.
/// </summary>
internal class RecordItem
{
}
