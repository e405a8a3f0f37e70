/// <summary>
/// Casts each incoming header to ObjectWrapper2 and passes it, with the render state, to
/// ProcessRecord.
/// </summary>
internal abstract class RecordProcessor2 : StrategyBase
{
	protected override void ApplyCore(PacketHeader3 a, RenderState11 b)
	{
		ObjectWrapper2 m = (ObjectWrapper2)a;
		ProcessRecord(m, b);
	}

	protected abstract void ProcessRecord(ObjectWrapper2 obj, RenderState11 metafile);
}
