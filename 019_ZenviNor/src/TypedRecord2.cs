/// <summary>
/// A plain holder for a label, two integers and a flags byte, each with a getter and a setter that
/// store the value with no checks; GetKind reports the fixed kind code 224.
/// </summary>
internal sealed class TypedRecord2 : StyledElement
{
    private string label;

    private int firstValue;

    private int secondValue;

    private byte flags;

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string consoleLines)
    {
        this.label = consoleLines;
    }

    internal int GetFirstValue()
    {
        return this.firstValue;
    }

    internal void SetFirstValue(int scrlLen)
    {
        this.firstValue = scrlLen;
    }

    internal int GetSecondValue()
    {
        return this.secondValue;
    }

    internal void SetSecondValue(int tailCol)
    {
        this.secondValue = tailCol;
    }

    internal byte GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(byte scrlChar)
    {
        this.flags = scrlChar;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return 224;
    }
}
