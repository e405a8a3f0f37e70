/// <summary>
/// Prints one walk event per call.
/// </summary>
internal interface IPrinter
{
    void Print(WalkEvent walkEvent);
}
