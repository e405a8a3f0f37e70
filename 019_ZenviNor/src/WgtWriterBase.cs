/// <summary>
/// Base for writers that prepare the render state from an ObjectRecord6 and then let a subclass
/// write it.
/// </summary>
internal abstract class WgtWriterBase : DelegatingRecordVisitor
{
	protected abstract void WriteWithFlag(ObjectRecord6 record, ref bool flag, RenderState11 state);

	protected abstract void WriteRecord(ObjectRecord6 record, RenderState11 state);

	public override void Process(PacketHeader3 packet, RenderState11 state)
	{
		// Any packet that is not an ObjectRecord6 throws InvalidCastException here.
		ObjectRecord6 record = (ObjectRecord6)packet;
		// Region and brush are loaded before WriteRecord, so subclasses see a prepared state.
		state.LoadRegion(record.GetKind());
		state.LoadBrush(record.GetId(), record.GetExtended());
		WriteRecord(record, state);
	}

	protected float ComputeScaledValue(TextFont font)
	{
		FontFace face = font.GetFamily();
		// Descent times size divided by ascent; for example, descent 200, size 12 and ascent 800
		// give 3.
		return face.GetDescentFor(font.GetStyle()) * font.GetSize() / face.GetAscentFor(font.GetStyle());
	}
}
