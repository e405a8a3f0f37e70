/*
 * Loads the pen named by the record's byte into the state before the subclass writes the record
 * body.
 */
using System;
internal abstract class IdentifiedObjectWriter : DelegatingRecordVisitor {
	protected abstract void WriteBody(DrawClosedCurveRecord record, RenderState11 state);
	public override void Process(PacketHeader3 header, RenderState11 state) {
		DrawClosedCurveRecord record = (DrawClosedCurveRecord)(System.Object)header;
		state.LoadPen(record.ReadByte());
		this.WriteBody(record, state);
	}
}
