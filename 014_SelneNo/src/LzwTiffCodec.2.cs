/// <summary>
/// The nested RowFinisher completes rows one at a time through FinishRows(1). Both classes
/// serialize only the members marked for Json.NET.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class LzwTiffCodec : TiffPixelDecoder
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class RowFinisher : StripWriter<PredictorBufferProcessor>
    {
        public override void FinishRow()
        {
            this.FinishRows(1);
        }
    }
}
