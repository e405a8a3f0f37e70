/*
 * Writes a render state as positional binary fields and ends with brush and outline through
 * DanWriter.
 */
using System.IO;

internal sealed class PlaybackInfoWriter : BinaryWritableBase
{
	internal override void WriteTo(KindedBase record, BinaryWriter writer)
	{
		RenderState renderState = (RenderState)record;
		writer.Write(renderState.GetThreshold());
		writer.Write(renderState.GetOffset());
		writer.Write(renderState.GetScale());
		// The flag is written as a 4-byte int, 1 or 0, and each of the three enums below as a
		// 4-byte unsigned value.
		writer.Write(renderState.IsEnabled() ? 1 : 0);
		writer.Write((uint)renderState.GetSource());
		writer.Write((uint)renderState.GetTarget());
		writer.Write((uint)renderState.GetMode());
		writer.Write(renderState.GetOpacity());
		writer.Write(renderState.GetBlend());
		new DanWriter().WriteTo(renderState.GetBrush(), writer);
		new DanWriter().WriteTo(renderState.GetOutline(), writer);
	}
}
