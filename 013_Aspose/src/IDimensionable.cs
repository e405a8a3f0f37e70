/// <summary>
/// Receives a width, a height and a depth, and reports whether it is ready.
/// </summary>
internal interface IDimensionable
{
    bool IsReady();
    void SetSize(int width, int height);
    void SetDepth(int depth);
}
