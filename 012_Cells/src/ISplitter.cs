/// <summary>
/// Contract with one Split method that takes two ints and returns nothing.
/// </summary>
internal interface ISplitter
{
    void Split(int iStyle, int iStyle2);
}
