/// <summary>
/// Represents a name paired with a numeric code.
/// </summary>
internal sealed class TaggedValue
{
    /// <summary>
    /// Plain holder with no validation. The name is null and the code zero until set.
    /// </summary>
    private string name;
    private uint code;
	
    public string GetName()
    {
        return name;
    }
	
    public void SetName(string value)
    {
        name = value;
    }

    public uint GetCode()
    {
        return code;
    }
	
    public void SetCode(uint value)
    {
        code = value;
    }
}
