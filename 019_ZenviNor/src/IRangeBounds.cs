/// <summary>
/// Integer start and end pair, each with a getter and a setter.
/// </summary>
interface IRangeBounds
{
    int GetStart();

    void SetStart(int value);

    int GetEnd();

    void SetEnd(int value);
}
