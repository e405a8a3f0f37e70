/// <summary>
/// Records whether any of the four Accept callbacks ran since the last ClearFlag: each one sets the
/// flag and returns true, and IsSeen reports the flag.
/// </summary>
internal sealed class SeenFlagTracker : StatusReaderBase
{
    private bool seen;

    public void ClearFlag()
    {
        this.seen = false;
    }

    public bool IsSeen()
    {
        return this.seen;
    }

    public override bool AcceptFirst()
    {
        this.seen = true;
        return true;
    }

    public override bool AcceptSecond()
    {
        this.seen = true;
        return true;
    }

    public override bool AcceptThird()
    {
        this.seen = true;
        return true;
    }

    public override bool AcceptFourth()
    {
        this.seen = true;
        return true;
    }
}
