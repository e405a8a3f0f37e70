/// <summary>
/// Index collection that can also translate an index, with a check for a from-to pair.
/// </summary>
internal interface ICountedRange : IIndexCollection
{
    bool CanTranslate(int from, int to);

    int Translate(int index);
}
