/// <summary>
/// Reports a KindValue and an int amount, and accepts a depth.
/// </summary>
internal interface ILineSpacing
{
    KindValue Kind();

    int Amount();

    void SetDepth(int depth);
}
