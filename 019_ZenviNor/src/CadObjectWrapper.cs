/*
 * Adjusts a CadAppIdEntry by wrapping each base step. ReadBody clears the buffer first, and
 * Process runs the base call between starting and committing a buffer. ReadTail seeks to the owner
 * handle and WriteFields resets the handle base before delegating.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CadObjectWrapper : CadAppIdEntry
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 aCadStreamReader)
    {
        StartNewBuffer();
        base.Process(aCadStreamReader);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string name)
    {
        WriteString(name);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 aCadStreamReader)
    {
        ResetHandleBase();
        base.WriteFields(aCadStreamReader);
    }

    /// <summary>
    /// Always reports zero reactors, and the paired writer emits nothing.
    /// </summary>
    protected override int ReadReactorCount()
    {
        return 0;
    }

    protected override void WriteReactorCount(int aValue)
    {
    }
}
