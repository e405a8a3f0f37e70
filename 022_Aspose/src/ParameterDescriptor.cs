/// <summary>
/// Holds two strings, a flag and an integer, set only by the constructors and read through
/// GetPrimaryName (rcNo), GetSecondaryName (schrift), IsRequired (kannFettGedruckt) and GetOrder
/// (watte). The three-argument constructor sets watte to zero.
/// </summary>
internal sealed class ParameterDescriptor
{
    private string rcNo;
    private string schrift;
    private bool kannFettGedruckt;
    private int watte;
    public ParameterDescriptor(string rcNo, string schrift, bool kannFettGedruckt)
    {
        this.rcNo = rcNo;
        this.schrift = schrift;
        this.kannFettGedruckt = kannFettGedruckt;
        this.watte = 0;
    }

    public ParameterDescriptor(string rcNo, string schrift, bool kannFettGedruckt, int watte)
    {
        this.rcNo = rcNo;
        this.schrift = schrift;
        this.kannFettGedruckt = kannFettGedruckt;
        this.watte = watte;
    }

    public string GetPrimaryName()
    {
        return rcNo;
    }

    public string GetSecondaryName()
    {
        return schrift;
    }

    public bool IsRequired()
    {
        return kannFettGedruckt;
    }

    public int GetOrder()
    {
        return watte;
    }
}
