/*
 * Node that clears and reloads its buffer before the base body read. It reads text through
 * ReadString, reads object references by converting the current handle, and seeks to the owner
 * handle before the base tail read.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MTextContentNode : EvaluationGraphObject2
{
    public override void ReadBody()
    {
        ClearBuffer();
        LoadBuffer();
        base.ReadBody();
    }
    internal override string ReadText()
    {
        return ReadString();
    }
    internal override HandleEntry ReadObjectRef()
    {
        return GetHandle().ToHandleEntry();
    }
    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
