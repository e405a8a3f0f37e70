/*
 * Reads and writes an object whose soft owner is resolved from its handle references, and wraps
 * the base read and write in buffer setup steps.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class OwnerHandleObject : BlockNameObject
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 dwgWriter)
    {
        StartNewBuffer();
        base.Process(dwgWriter);
        CommitBuffer();
    }

    public override void ReadExtraData(EntityCollection recordsCollection)
    {
        foreach (HandleEntry lastHandleItem in GetReferences())
        {
            // Code 12 gives the object's own handle minus the reference handle, so 0x20 and 0x5
            // give 0x1B; code 8 gives the own handle minus 1; other codes leave 0.
            long lastHandle = 0;
            if (lastHandleItem.GetCode() == 12)
            {
                lastHandle = GetHandle2() - lastHandleItem.GetHandle();
            }
            else
            {
                if (lastHandleItem.GetCode() == 8)
                {
                    lastHandle = GetHandle2() - 1;
                }
            }

            // A lookup runs when no soft owner is set yet or the computed handle is positive; each
            // match overwrites SoftOwner, so the last matching reference wins.
            if (!GetEntity().IsSoftOwnerSet || lastHandle > 0)
            {
                DwgObjectReader entity = recordsCollection.FindByHandle(lastHandle);
                if (entity != null)
                {
                    GetEntity().SoftOwner = entity.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
        }

        base.ReadExtraData(recordsCollection);
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string hardPointer)
    {
        WriteString(hardPointer);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 dwgBinaryWriter)
    {
        ResetHandleBase();
        base.WriteFields(dwgBinaryWriter);
    }
}
