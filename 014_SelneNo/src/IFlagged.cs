/// <summary>
/// Reads and writes a single boolean flag through a getter and setter method pair.
/// </summary>
internal interface IFlagged
{
    bool GetFlag();
    void SetFlag(bool value);
}
