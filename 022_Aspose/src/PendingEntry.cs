/// <summary>
/// Pairs an int, set once in the constructor and read back through GetSequence, with a parsed
/// TextBase object that stays null until SetParsedObject is called.
/// </summary>
internal class PendingEntry
{
    private int m_bitDepth;
    private TextBase m_parsedObject;

    public PendingEntry(int bitDepth)
    {
        this.SetBitDepth(bitDepth);
    }
    public int GetSequence()
    {
        return m_bitDepth;
    }
    private void SetBitDepth(int bitDepth)
    {
        this.m_bitDepth = bitDepth;
    }

    public TextBase GetParsedObject()
    {
        return this.m_parsedObject;
    }
    public void SetParsedObject(TextBase parsedObject)
    {
        this.m_parsedObject = parsedObject;
    }
}
