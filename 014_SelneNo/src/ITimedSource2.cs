/// <summary>
/// Timer contract in which Tick advances the state and GetElapsed reports a long elapsed value.
/// </summary>
[Label]
internal interface ITimedSource2
{
    long GetElapsed();
    void Tick();
}
