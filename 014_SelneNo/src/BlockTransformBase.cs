/// <summary>
/// Once configured, it derives per-pixel sizing from the source and target bit depths. For each
/// block it computes where the current pixel sits inside its packed source byte and passes that
/// shift to the subclass's TransformBlock.
/// </summary>
internal abstract class BlockTransformBase : PixelRowConverter3 {
	protected int bitsRatio;
	protected int targetBytesPerPixel;
	protected int pixelsPerByte;

	protected abstract void TransformBlock(byte[] source, int sourceOffset, int position, int length, int count, byte[] target, int targetOffset, int targetLength, int shift);

	protected override void OnConfigured() {
		base.InitializeMask();
		// Integer division, so with 2-bit sources four pixels share one byte.
		this.pixelsPerByte = 8 / base.SourceBitsPerPixel;
		this.bitsRatio = base.TargetBitsPerPixel / base.SourceBitsPerPixel;
		this.targetBytesPerPixel = base.TargetBitsPerPixel / 8;
	}

	protected override void ProcessBlock(byte[] source, int sourceOffset, int position, int length, int count, byte[] target, int targetOffset, int targetLength) {
		// Packed pixels are read from the high bits down. For example, with 2-bit source, 8-bit
		// target and position 16: 16/8=2, 2%4=2, (4-2-1)*2 gives a shift of 2.
		var shift = (this.pixelsPerByte - ((position / base.TargetBitsPerPixel) % this.pixelsPerByte) - 1) * base.SourceBitsPerPixel;
		TransformBlock(source, sourceOffset, position, length, count, target, targetOffset, targetLength, shift);
	}
}
