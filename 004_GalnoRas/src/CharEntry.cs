/// <summary>
/// Holds a character, an integer index and a BidiClass value as independent mutable fields, each
/// exposed through a plain getter and setter without checks.
/// </summary>
internal sealed class CharEntry
{
    private char currentChar;

    private int currentIndex;

    private BidiClass pendingNode;

    public char GetCurrentChar() => currentChar;

    public void SetCurrentChar(char value)
    {
        currentChar = value;
    }

    public int GetCurrentIndex() => currentIndex;

    public void SetCurrentIndex(int value)
    {
        currentIndex = value;
    }

    public BidiClass GetPendingNode() => pendingNode;

    public void SetPendingNode(BidiClass value)
    {
        pendingNode = value;
    }
}
