/*
 * Segment that ties a name and an index to a CadName target. A null target is rejected both in the
 * constructor and in SetTarget. Writing emits a big-endian 32-bit tag, then the name as
 * length-prefixed Unicode, then the target's own bytes, and finally the index as a big-endian
 * 32-bit integer.
 */
using System;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Emf.Emf.Records;
using ZenviNor.FileFormats.Emf.Emf.Records.Objects;
using azp;

[StringValueAttribute]
internal sealed class NamedLink : ContainerSegment
{
    private CadName target;

    private string name;

    private int index;

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        // The same constant is written as the leading tag in the write step below.
        return 1919249509;
    }

    public NamedLink(CadName awMFComment, CadName aRecord)
        : base(awMFComment)
    {
        if (aRecord == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783527));
        }
        target = aRecord;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public CadName GetTarget()
    {
        return target;
    }

    public void SetTarget(CadName value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783570));
        }
        target = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetRecordCount()
    {
        // Adds this segment's own size, the target's size, the measured name and a fixed 4. The
        // result grows with the name length and the target size.
        return GetSize() + target.GetSize() + PsdStreamHelper.MeasureUnicodeString(GetName()) + 4;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer container)
    {
        // The field order is tag, name, target, index. Reordering these calls changes the byte
        // layout.
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(1919249509));
        PsdStreamHelper.WriteLengthPrefixedUnicode(container, GetName());
        target.WriteTo(container);
        container.Write(BigEndianConverter.Int32ToBigEndianBytes(GetIndex()));
    }
}
