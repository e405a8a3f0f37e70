/// <summary>
/// Reads and writes an attribute entity's lock-position flag through the base codec, and
/// ReaderFactory hands out a new ColladaNurbsConverter on each call. ViewportLockSettings clears
/// the buffer before reading and brackets writing between StartNewBuffer and CommitBuffer, with
/// text going through ReadString and WriteString.
/// </summary>
internal sealed class ReaderFactory : ColladaNodeBase2
{
    internal override ColladaReaderBase CreateHandler()
    {
        return new ColladaNurbsConverter();
    }
}

internal class ViewportLockSettings : AttributeTextCodec
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string value)
    {
        WriteString(value);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    protected override void OnLoadFields()
    {
        // The byte read here is discarded, and OnWriteFields puts a 0 byte in the same slot so the
        // two layouts match.
        ReadByteValue();
    }

    protected override void OnWriteFields()
    {
        reader.WriteByte(0);
    }

    protected override void OnLoadEnd()
    {
        // The bit becomes 1 when set and 0 otherwise. OnWriteEnd treats any nonzero flag as set,
        // so a stored 2 is written back as a set bit.
        if (ReadBit())
        {
            GetAttribEntity().LockPositionFlag = 1;
        }
        else
        {
            GetAttribEntity().LockPositionFlag = 0;
        }
    }

    protected override void OnWriteEnd()
    {
        reader.WriteFlag(GetAttribEntity().LockPositionFlag != 0);
    }
}
