/// <summary>
/// Item4 as its callers hand it on; they call no member of it, so it holds none.
/// </summary>
internal class Item4
{
}
