/*
 * RowFinisher's FinishRow calls FinishRows(1); OptIn makes Json.NET serialize only members marked
 * for it.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializableTable:TiffScanlineEncoder
{
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class RowFinisher:RowWriterBase<LzwEncoder>
    {
        public override void FinishRow(){this.FinishRows(1);}
    }
}
