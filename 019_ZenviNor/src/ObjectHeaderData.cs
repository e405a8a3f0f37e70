/// <summary>
/// Plain holder for fourteen header values: five short codes (first, second, fourth, fifth,
/// seventh), three string labels, five boolean flags and one int value. Each field has a getter and
/// setter that only assign or return it, so nothing is validated and unset fields read as 0, null
/// or false. The one coupling is SetSixthValue, which first sets sixthFlag to true, so the flag
/// records that a value was supplied even when that value is 0. Calling SetSixthFlag(false)
/// afterwards clears the flag but leaves sixthValue unchanged.
/// </summary>
internal sealed class ObjectHeaderData
{
    private short firstCode;
    private short secondCode;
    private string firstLabel;
    private bool firstFlag;
    private string secondLabel;
    private bool secondFlag;
    private string thirdLabel;
    private bool thirdFlag;
    private short fourthCode;
    private bool fourthFlag;
    private short fifthCode;
    private int sixthValue;
    private short seventhCode;
    private bool sixthFlag;

    public short GetFirstCode()
    {
        return this.firstCode;
    }

    public void SetFirstCode(short value)
    {
        this.firstCode = value;
    }

    public short GetSecondCode()
    {
        return this.secondCode;
    }

    public void SetSecondCode(short value)
    {
        this.secondCode = value;
    }

    public string GetFirstLabel()
    {
        return this.firstLabel;
    }

    public void SetFirstLabel(string value)
    {
        this.firstLabel = value;
    }

    public string GetSecondLabel()
    {
        return this.secondLabel;
    }

    public void SetSecondLabel(string value)
    {
        this.secondLabel = value;
    }

    public short GetFifthCode()
    {
        return this.fifthCode;
    }

    public void SetFifthCode(short value)
    {
        this.fifthCode = value;
    }

    public int GetSixthValue()
    {
        return this.sixthValue;
    }

    public void SetSixthValue(int value)
    {
        this.SetSixthFlag(true);
        this.sixthValue = value;
    }

    public bool GetSixthFlag()
    {
        return this.sixthFlag;
    }

    public void SetSixthFlag(bool value)
    {
        this.sixthFlag = value;
    }

    public string GetThirdLabel()
    {
        return this.thirdLabel;
    }

    public void SetThirdLabel(string value)
    {
        this.thirdLabel = value;
    }

    public short GetFourthCode()
    {
        return this.fourthCode;
    }

    public void SetFourthCode(short value)
    {
        this.fourthCode = value;
    }

    public bool GetFourthFlag()
    {
        return this.fourthFlag;
    }

    public void SetFourthFlag(bool value)
    {
        this.fourthFlag = value;
    }

    public short GetSeventhCode()
    {
        return this.seventhCode;
    }

    public void SetSeventhCode(short value)
    {
        this.seventhCode = value;
    }

    public bool GetFirstFlag()
    {
        return this.firstFlag;
    }

    public void SetFirstFlag(bool value)
    {
        this.firstFlag = value;
    }

    public bool GetSecondFlag()
    {
        return this.secondFlag;
    }

    public void SetSecondFlag(bool value)
    {
        this.secondFlag = value;
    }

    public bool GetThirdFlag()
    {
        return this.thirdFlag;
    }

    public void SetThirdFlag(bool value)
    {
        this.thirdFlag = value;
    }
}
