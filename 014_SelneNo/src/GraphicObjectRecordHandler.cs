using System;
using SelneNo.FileFormats.Wmf.Objects;

internal class GraphicObjectRecordHandler : WmfRecordHandler2
{
    public override void Apply(WmfObject obj, WmfReader dc, WmfRecord thisRecord)
    {
        if (!(obj is WmfGraphicObject graphicObject))
        {
            throw new System.ArgumentException(
                GetType().Name + StringDecoder.DecodeString(312920616) +
                obj.GetType().Name);
        }

        // The index comes from the reader's handle allocation, not from bytes in the record.
        graphicObject.Index = dc.AllocateHandle();
    }
}
