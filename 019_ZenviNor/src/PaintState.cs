/// <summary>
/// Mutable paint settings that default to visible, a gain of 1 for each channel, empty weights, and
/// -1 for both indices and the offset.
/// </summary>
internal sealed class PaintState {
	internal float Scale;
	internal ArgbColor3 Mode = ArgbColor3.WhiteTransparent;
	internal bool Visible = true;
	internal int StartIndex = -1;
	internal int EndIndex = -1;
	internal float[] Weights = new float[0];
	internal float Offset = -1f;
	internal float GainR = 1f;
	internal float GainG = 1f;
	internal float GainB = 1f;
	internal float GainA = 1f;
}
