/// <summary>
/// Holds nine unsigned 32-bit offsets, each with its own getter and setter. All start at zero and
/// are stored exactly as given. This class applies no checks, ordering or links between them, so
/// any meaning or consistency among them rests with the code that sets and reads them.
/// </summary>
internal sealed class OffsetTable
{
    #region Fields
    private uint firstOffset;
    private uint secondOffset;
    private uint thirdOffset;
    private uint fourthOffset;
    private uint fifthOffset;
    private uint sixthOffset;
    private uint seventhOffset;

    private uint eighthOffset;
    private uint ninthOffset;
    #endregion

    #region Public methods
    public uint FirstOffset()
    {
        return this.firstOffset;
    }

    public void SetFirstOffset(uint value)
    {
        this.firstOffset = value;
    }

    public uint SecondOffset()
    {
        return this.secondOffset;
    }

    public void SetSecondOffset(uint value)
    {
        this.secondOffset = value;
    }

    public uint ThirdOffset()
    {
        return this.thirdOffset;
    }

    public void SetThirdOffset(uint value)
    {
        this.thirdOffset = value;
    }

    public uint FourthOffset()
    {
        return this.fourthOffset;
    }

    public void SetFourthOffset(uint value)
    {
        this.fourthOffset = value;
    }

    public uint FifthOffset()
    {
        return this.fifthOffset;
    }

    public void SetFifthOffset(uint value)
    {
        this.fifthOffset = value;
    }

    public uint SixthOffset()
    {
        return this.sixthOffset;
    }

    public void SetSixthOffset(uint value)
    {
        this.sixthOffset = value;
    }

    public uint SeventhOffset()
    {
        return this.seventhOffset;
    }

    public void SetSeventhOffset(uint value)
    {
        this.seventhOffset = value;
    }

    public uint EighthOffset()
    {
        return this.eighthOffset;
    }

    public void SetEighthOffset(uint value)
    {
        this.eighthOffset = value;
    }

    public uint NinthOffset()
    {
        return this.ninthOffset;
    }

    public void SetNinthOffset(uint value)
    {
        this.ninthOffset = value;
    }
    #endregion
}
