/// <summary>
/// Tests a float point against an ItemList of chars.
/// </summary>
internal interface IHitTester
{
    bool Contains(float x, float y, ItemList<char> items);
}
