/// <summary>
/// Starts with primary 1 and secondary 0. ComputeScaledValue returns 510·primary/secondary using
/// integer division, but only when secondary is above 1; otherwise it returns 0. For example,
/// primary 3 and secondary 4 give 1530/4 = 382.
/// </summary>
internal sealed class ScoreBuffer
{
    private int primary;
    private int secondary;
    public ScoreBuffer()
    {
        this.SetSecondary(0);
        this.SetPrimary(1);
    }
    public int GetPrimary()
    {
        return this.primary;
    }
    public void SetPrimary(int value)
    {
        this.primary = value;
    }
    public int GetSecondary()
    {
        return this.secondary;
    }
    public void SetSecondary(int value)
    {
        this.secondary = value;
    }
    public int ComputeScaledValue()
    {
        if (this.GetSecondary() > 1)
        {
            int scaled = 510 * this.GetPrimary();
            return scaled / this.GetSecondary();
        }
        return 0;
    }
}
