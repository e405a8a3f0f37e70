/// <summary>
/// Contract in which Chain takes another IChainable and Next returns one, so implementations can
/// form linked sequences.
/// </summary>
internal interface IChainable
{
    void Chain(IChainable chart);

    IChainable Next();
}
