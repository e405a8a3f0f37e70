/// <summary>
/// Adjusts the inherited record handling around buffers and handles. ReadBody clears a buffer
/// before the base read. Process wraps the base write between StartNewBuffer and CommitBuffer. Text
/// reads and writes use plain strings. The tail read seeks to the owner handle, and field writing
/// first resets the handle base.
/// </summary>
internal class CadLayoutRecord : CadUnderlayObject
{
    public override void ReadBody()
    {
        this.ClearBuffer();

        base.ReadBody();
    }

    public override void Process(BitWriter5 cadObject)
    {
        this.StartNewBuffer();
        base.Process(cadObject);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string text)
    {
        this.WriteString(text);
    }
    #region protocol methods
    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 cadObject)
    {
        this.ResetHandleBase();
        base.WriteFields(cadObject);
    }
    #endregion
}
