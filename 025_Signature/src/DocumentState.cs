/// <summary>
/// Holds a private integer code and a boolean flag, and has no methods.
/// </summary>
internal sealed class DocumentState
{
    private int stateCode;
    private bool stateFlag;
}
