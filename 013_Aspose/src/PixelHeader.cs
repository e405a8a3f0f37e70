/// <summary>
/// Stores a left and top position plus four independent byte flags, each set and read through its
/// own accessor pair.
/// </summary>
internal sealed class PixelHeader : jQ
{
    /// <summary>
    /// Left and top are stored exactly as given, with no range or sign check.
    /// </summary>
    private int left;
    private int top;
    /// <summary>
    /// The flags are raw bytes. No meaning, masking or validation is applied to them in this class.
    /// </summary>
    private byte firstFlag;
    private byte secondFlag;
    private byte thirdFlag;
    private byte fourthFlag;
    
    public PixelHeader()
    {
    }
    
    public int GetLeft()
    {
        return this.left;
    }
    
    public void SetLeft(int value)
    {
        this.left = value;
    }
    
    public int GetTop()
    {
        return this.top;
    }
    
    public void SetTop(int value)
    {
        this.top = value;
    }
    
    public byte GetFirstFlag()
    {
        return this.firstFlag;
    }
    
    public void SetFirstFlag(byte value)
    {
        this.firstFlag = value;
    }
    
    public byte GetSecondFlag()
    {
        return this.secondFlag;
    }
    
    public void SetSecondFlag(byte value)
    {
        this.secondFlag = value;
    }
    
    public byte GetThirdFlag()
    {
        return this.thirdFlag;
    }
    
    public void SetThirdFlag(byte value)
    {
        this.thirdFlag = value;
    }
    
    public byte GetFourthFlag()
    {
        return this.fourthFlag;
    }
    
    public void SetFourthFlag(byte value)
    {
        this.fourthFlag = value;
    }
}
