/*
 * Fills a CadAcadProxyEntity from the bit stream through a chain of overridable steps: class id,
 * drawing format, extra data and custom data format, then the proxy graphics copied from the
 * entity. Subclasses replace single steps. The owner handle position is the default end of the
 * entity data and the point the stream returns to after a failed read.
 */
using System;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ProxyEntityHandler : CadEntityHandler2
{
    protected readonly CadAcadProxyEntity proxyEntity;

    public ProxyEntityHandler(CadAcadProxyEntity entity, AcDbObjectType objectType, DimensionData document) : base(entity, objectType, document)
    {
        proxyEntity = entity;
    }

    public override bool HasExtendedData()
    {
        // A StreamReadException or IndexOutOfRangeException moves the position to the owner handle
        // and still yields true. Other exceptions propagate, so every normal return is true.
        try {
            WriteEntityClassId();
            WriteDrawingFormat();
            WriteExtraData();
            WriteCustomDataFormat();
            proxyEntity.BinaryGraphicsData = GetEntity().ProxyData;
        }
        catch (Exception ex) {
            if (ex is StreamReadException || ex is IndexOutOfRangeException) {
                SetPosition(GetOwnerHandle());
                return true;
            } else {
                throw;
            }
        }

        return true;
    }

    protected virtual void WriteEntityData()
    {
        var bitCount = GetDataBitPosition() - GetPosition();
        if (bitCount > 0) {
            // Bits are rounded up to whole bytes; for example, 20 bits give Math.Ceiling(2.5) = 3
            // bytes.
            var byteCount = (int) Math.Ceiling(bitCount / 8.0);
            proxyEntity.EntityDataSizeAttribute93 = byteCount;
            proxyEntity.BinaryEntityData = ByteConverter.ReadBytesFromBits(GetStream(), position, byteCount);
            // After copying, the stream skips to the end of the data, whatever remained in the
            // partial byte.
            SetPosition(GetDataBitPosition());
        }
    }

    protected virtual long GetDataBitPosition()
    {
        return GetOwnerHandle();
    }

    protected virtual void WriteEntityClassId()
    {
        proxyEntity.ApplicationEntityClassId = ReadInt();
        // Ids below 500 are raised by 500, so 3 becomes 503; ids of 500 or more are kept.
        if (proxyEntity.ApplicationEntityClassId < 500) {
            proxyEntity.ApplicationEntityClassId += 500;
        }
    }

    protected virtual void WriteDrawingFormat()
    {
        proxyEntity.ObjectDrawingFormat = ReadInt();
    }

    protected virtual void WriteExtraData()
    {
    }

    protected virtual void WriteCustomDataFormat()
    {
        // A set bit gives 1 and a clear bit gives 0.
        proxyEntity.CustomObjectDataFormat = (short) (ReadBit() ? 1 : 0);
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
        // Seeks to the owner handle first so the base tail read starts there.
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        // The handle base is reset before the base class writes any field.
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
