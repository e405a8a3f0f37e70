/// <summary>
/// Holds four boolean flags. The constructor sets them through private setters, so an instance
/// cannot change after construction. DefaultFlags has only the second flag set. Each flag is read
/// through its public getter.
/// </summary>
sealed class FlagSet2
{
    bool firstFlag;
    bool secondFlag;
    bool thirdFlag;
    bool fourthFlag;

    public FlagSet2(bool nFirstFlag, bool nSecondFlag, bool nThirdFlag, bool nFourthFlag)
    {
        this.SetFirstFlag(nFirstFlag);
        this.SetSecondFlag(nSecondFlag);
        this.SetThirdFlag(nThirdFlag);
        this.SetFourthFlag(nFourthFlag);
    }

    public static readonly FlagSet2 DefaultFlags = new FlagSet2(false, true, false, false);

    public bool GetFirstFlag()
    {
        return this.firstFlag;
    }

    private void SetFirstFlag(bool n)
    {
        this.firstFlag = n;
    }

    public bool GetSecondFlag()
    {
        return this.secondFlag;
    }

    private void SetSecondFlag(bool n)
    {
        this.secondFlag = n;
    }

    public bool GetThirdFlag()
    {
        return this.thirdFlag;
    }

    private void SetThirdFlag(bool n)
    {
        this.thirdFlag = n;
    }

    public bool GetFourthFlag()
    {
        return this.fourthFlag;
    }

    private void SetFourthFlag(bool n)
    {
        this.fourthFlag = n;
    }
}
