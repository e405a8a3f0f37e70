/*
 * Reads a proxy object. It splits the object's bit stream into a primary region and a secondary
 * region, stores both and the label on the proxy, then reads the handle, the extended data and a
 * fixed sequence of fields. Each field has a virtual hook that subclasses can override. A
 * StreamReadException or IndexOutOfRangeException ends reading without error and keeps whatever
 * fields were already set. ReadCommonData then registers the proxy in the document's object table.
 */
using System;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Reads a proxy object with its raw data
/// </summary>
internal class ObjectDataReader2 : DwgObjectReader
{
    protected readonly CadProxyObject objectData;

    public ObjectDataReader2(CadProxyObject proxy, AcDbObjectType objectType, DimensionData data) : base(proxy, objectType, data)
    {
        objectData = proxy;
    }

    public override void ReadBody()
    {
        // The owner-handle value serves as a bit offset. The secondary region runs from it to the
        // end, minus 16 trailing bits. Example: length 1000 and offset 800 give 184.
        long secondarySize = GetStream().GetBitLength() - GetOwnerHandle() - 16L;
        // The primary region fills the gap from the current position up to the secondary region.
        // Continuing the example with position 200: 1000 - 200 - 184 - 16 = 600, which ends
        // exactly at bit 800.
        long primarySize = GetStream().GetBitLength() - GetPosition() - secondarySize - 16L;
        objectData.SetPrimaryLink(new BitBuffer(GetStream(), GetPosition(), primarySize));
        objectData.SetSecondaryLink(new BitBuffer(GetStream(), GetOwnerHandle(), secondarySize));
        objectData.SetProxyText(GetLabel());
        try
        {
            objectData.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            ReadExtendedData(objectData.XdataContainer);
            long ownerHandle = ReadPreambleLength();
            // The base ReadPreambleLength returns 0, and the offset is only replaced while it is
            // still 0.
            if (GetOwnerHandle() == 0L)
            {
                SetOwnerHandle(ownerHandle);
            }
            // The value is discarded; the read only advances the stream past this field.
            ReadInt();
            ReadHandles();
            ReadAlignedSize();
            ReadSecondCount();
            ReadTail2();
            ReadFlagState();
            ReadRasterData();
        }
        catch (StreamReadException)
        {
        }
        catch (IndexOutOfRangeException)
        {
        }
    }

    protected virtual long ReadPreambleLength()
    {
        return 0L;
    }

    protected virtual void ReadHandles()
    {
    }

    protected virtual void ReadRasterData()
    {
        long remainingBits = GetDataEnd() - GetPosition();
        if (remainingBits > 0L)
        {
            // Partial bytes round up, so 13 remaining bits give 2 bytes. SetPosition then jumps to
            // the data end rather than past the padded bits.
            int byteCount = (int)Math.Ceiling(remainingBits / 8d);
            objectData.OptionalProxyInt = byteCount;
            objectData.ProxyBinaryPayload = ByteConverter.ReadBytesFromBits(GetStream(), position, byteCount);
            SetPosition(GetDataEnd());
        }
    }

    protected virtual long GetDataEnd()
    {
        return GetOwnerHandle();
    }

    protected virtual void ReadAlignedSize()
    {
        objectData.ProxyIntSecondary = ReadInt();
        // Values below 500 are shifted up by 500, so 20 becomes 520, while 500 or more is kept as
        // read.
        if (objectData.ProxyIntSecondary < 500)
        {
            objectData.ProxyIntSecondary += 500;
        }
    }

    protected virtual void ReadSecondCount()
    {
        objectData.ProxyIntTertiary = ReadInt();
    }

    protected virtual void ReadTail2()
    {
    }

    protected virtual void ReadFlagState()
    {
        objectData.ProxyShortFirst = (short)(ReadBit() ? 1 : 0);
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }

    protected override void ReadTail()
    {
        // The tail is read from the owner-handle offset, not from wherever field reading stopped.
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add((CadBaseObject)objectData);
    }
}
