/// <summary>
/// Holds six unsigned 16-bit words with a plain getter and setter each; they start at zero and are
/// neither checked nor related to one another. ToString passes them to string.Format in order,
/// first to sixth, as arguments 0 to 5 of a format string from StringTable, so that format decides
/// which words appear and how.
/// </summary>
internal sealed class HeaderWords
{
    private ushort firstWord;
    private ushort secondWord;
    private ushort thirdWord;
    private ushort fourthWord;
    private ushort fifthWord;
    private ushort sixthWord;

    public HeaderWords()
    {
    }
    
    public ushort GetFirstWord()
    {
        return firstWord;
    }
    
    public void SetFirstWord(ushort value)
    {
        firstWord = value;
    }
    
    public ushort GetSecondWord()
    {
        return secondWord;
    }
    
    public void SetSecondWord(ushort value)
    {
        secondWord = value;
    }
    
    public ushort GetThirdWord()
    {
        return thirdWord;
    }
    
    public void SetThirdWord(ushort value)
    {
        thirdWord = value;
    }
    
    public ushort GetFourthWord()
    {
        return fourthWord;
    }
    
    public void SetFourthWord(ushort value)
    {
        fourthWord = value;
    }
    
    public ushort GetFifthWord()
    {
        return fifthWord;
    }
    public void SetFifthWord(ushort value)
    {
        fifthWord = value;
    }
    
    public ushort GetSixthWord()
    {
        return sixthWord;
    }
    
    public void SetSixthWord(ushort value)
    {
        sixthWord = value;
    }
    
    public override string ToString()
    {
        return string.Format(StringTable.GetString(1522912276), GetFirstWord(), GetSecondWord(), GetThirdWord(), GetFourthWord(), GetFifthWord(), GetSixthWord());
    }
}
