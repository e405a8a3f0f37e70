/// <summary>
/// Exception thrown with a fixed message taken from StringTable.
/// </summary>
[Label]
internal sealed class FrameworkFailure : SelneNo.CoreExceptions.FrameworkException
{
    public FrameworkFailure() : base(StringTable.GetString(1522893655))
    {
    }
}
