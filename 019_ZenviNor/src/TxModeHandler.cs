using System.Collections.Generic;

/// <summary>
/// Turns a TxMode element into a single flag record, with clipping type 1 mapped to flag 0 and any
/// other value to 1. WriteValue keeps the element only if its payload is TxMode. When no element is
/// held, AsList returns null.
/// </summary>
internal sealed class TxModeHandler : RecordBase4
{
    private ElementHolder2 source;
    public override IList<IBinaryRecord> AsList()
    {
        if (source != null)
        {
            int clippingtype = RecordBase4.GetInt(this.source);
            FlagSetting dxfdata = new FlagSetting();
            if (clippingtype == 1)
            {
                dxfdata.Value(0);
            }
            else
            {
                dxfdata.Value(1);
            }
            List<IBinaryRecord> g = new List<IBinaryRecord>();
            g.Add(dxfdata);
            return g;
        }
        // Returns null rather than an empty list when no element is held.
        return null;
    }
    public override string GetName()
    {
        return RecordBase4.ToHexString(120);
    }
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(this.source, writer);
        // The marker byte 120 follows the source object and is the same value that GetName returns
        // in hex.
        writer.WriteByte(120);
    }
    protected internal override void WriteValue(ElementHolder2 obj)
    {
        // Elements with any other payload are ignored, and the source that was held before stays
        // in place.
        if (obj.GetPayload() == PrintCommand.TxMode)
        {
            this.source = obj;
        }
    }
    public ElementHolder2 GetSource()
    {
        return this.source;
    }
    public void SetSource(ElementHolder2 source)
    {
        this.source = source;
    }
}
