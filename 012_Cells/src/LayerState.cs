/// <summary>
/// Maps one int to another.
/// </summary>
internal interface LayerState
{
    int Map(int value);
}
