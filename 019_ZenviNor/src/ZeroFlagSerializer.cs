/*
 * Marks the context's text as dirty exactly when the boxed unsigned value is zero.
 */
using System;
internal sealed class ZeroFlagSerializer : EntityReaderBase {
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
		UintBox box = (UintBox)(System.Object)record;
		context.SetTextDirty(box.GetUintValue() == 0u);
	}
}
