/// <summary>
/// Receives paired Begin and End calls, each given a phase argument.
/// </summary>
internal interface IPhaseHandler {
    void Begin(gje phase);
    void End(gje phase);
}
