/// <summary>
/// Contract with a count and two int-indexed getters, both returning fpv.
/// </summary>
internal interface ISizedList
{
    int GetCount();

    fpv GetItem(int index);

    fpv GetItemAt(int i);
}
