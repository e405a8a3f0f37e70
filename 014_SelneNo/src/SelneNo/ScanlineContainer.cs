/*
 * Json.NET opt-in container type whose nested row finisher completes one row per FinishRow call
 * through FinishRows(1).
 */
using Newtonsoft.Json;
namespace SelneNo
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    internal sealed class ScanlineContainer : enb
    {
        [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
        private sealed class RowFinisher : llj<jtr>
        {
            public override void FinishRow() => this.FinishRows(1);
        }
    }
}
