using Newtonsoft.Json;
[JsonObject(MemberSerialization.OptIn)]
internal sealed class LzwRowWriter : TiffPixelEncoders
{
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class LzwRowSink : LzwRowSinkBase<LzwEncoder>
	{
		/// <summary>
		/// Each finished row is flushed as a single row to the underlying sink.
		/// </summary>
		public sealed override void FinishRow()
		{
			this.FinishRows(1);
		}
	}
}
