/*
 * Writes a SEQEND entity record. When the entity names a soft owner, CollectReferences adds one
 * handle entry for that owner to clix before the base references are collected.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SeqendObject : EntityHandlerBase
{
    private CadSeqend seqend;

    public SeqendObject(BitWriter5 writer, CadSeqend entity, DimensionData data)
        : base(writer, entity, AcDbObjectType.SEQEND, data)
    {
        seqend = entity;
    }

    protected override bool HasExtraData()
    {
        return true;
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
        if (!string.IsNullOrEmpty(seqend.SoftOwner))
        {
            // SoftOwner is parsed as hexadecimal, so "1A" gives 26. Non-hex text throws
            // FormatException, and a value above Int32 range throws OverflowException.
            int ownerHandle = System.Convert.ToInt32(seqend.SoftOwner, 16);
            HandleEntry ownerEntry = new HandleEntry();
            ownerEntry.SetCode(4);
            ownerEntry.SetIndex(CountSignificantBytes(ownerHandle));
            ownerEntry.SetHandle(ownerHandle);
            // For example, start 30 with owner 26 gives offset 4, which takes the code-12 branch
            // with handle 4. An offset of 1 takes the code-8 branch with handle 0.
            long offset = GetStartPosition() - ownerHandle;
            if (offset == 1L)
            {
                HandleEntry nextEntry = new HandleEntry();
                nextEntry.SetCode(8);
                nextEntry.SetIndex(0);
                nextEntry.SetHandle(0L);
                clix.Add(nextEntry);
            }
            else if (offset > 1L)
            {
                HandleEntry offsetEntry = new HandleEntry();
                offsetEntry.SetCode(12);
                offsetEntry.SetIndex(CountSignificantBytes(offset));
                offsetEntry.SetHandle(offset);
                clix.Add(offsetEntry);
            }
            else
            {
                // With an offset of 0 or less, the absolute owner handle is stored under code 4.
                // ownerEntry is built on every path but is added only here.
                clix.Add(ownerEntry);
            }
        }
        base.CollectReferences(collection);
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
