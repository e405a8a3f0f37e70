/// <summary>
/// Apply updates the frame with bFirstRowOfColumn, then sets its codec from the frame's data.
/// </summary>
internal sealed class FrameProcessor : IAttributed { public void Apply(FrameBuffer frame) { frame.Update(FrameFlag.bFirstRowOfColumn); frame.Codec = FrameCodec.Create(frame.Data); }
 public void Remove(FrameBuffer frame) { FrameBuffer buffer = frame;
 // Remove calls Update with no flag and leaves the codec as it is.
 buffer.Update(); } }
