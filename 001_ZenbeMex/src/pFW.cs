/// <summary>
/// Passes a new jFW instance to the yFh base constructor and adds nothing else.
/// </summary>
internal sealed class pFW : yFh
{
    public pFW()
        : base(new jFW())
    {
    }
}
