/// <summary>
/// Declares three parameterless phase calls named Begin, Process and End.
/// </summary>
internal interface IPhaseHandler
{
    void Begin();
    void Process();
    void End();
}
