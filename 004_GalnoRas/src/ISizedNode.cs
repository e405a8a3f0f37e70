/// <summary>
/// IContentProvider with an int size; Resize takes an int and a bool and returns an
/// IContentProvider.
/// </summary>
internal interface ISizedNode : IContentProvider
{
    int Size();

    IContentProvider Resize(int p0, bool p1);
}
