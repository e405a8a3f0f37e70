/// <summary>
/// Abstract base whose subclasses return a dut from GetSession.
/// </summary>
internal abstract class Provider
{
    internal abstract dut GetSession();
}
