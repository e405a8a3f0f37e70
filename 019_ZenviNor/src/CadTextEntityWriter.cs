using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Helpers;

/// <summary>
/// Adapts the 3D face entity handler. Reads clear the buffer first and seek to the owner handle
/// before the tail. Writes wrap the base process in a new buffer that is committed afterwards, and
/// text uses the plain string routines.
/// </summary>
internal sealed class CadTextEntityWriter : ThreeDFaceEntity
{
    public override void ReadBody()
    {
        ClearBuffer();

        base.ReadBody();
    }

    public override void Process(BitWriter5 flags)
    {
        StartNewBuffer();

        base.Process(flags);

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

    protected override void WriteFields(BitWriter5 flags)
    {
        // The handle base is reset before the base fields are written.
        ResetHandleBase();
        base.WriteFields(flags);
    }
}
