/// <summary>
/// Keeps a pixel format header and derives the byte layout from it when set. Red, green and blue
/// take offsets 0, 1, 2, or 2, 1, 0 when the color model is Bgr. The stride is fixed at three.
/// Alpha is present only with four components, and bytes per pixel equals the component count.
/// </summary>
internal abstract class PixelLayout : BitPackedCodecBase
{
	protected int PixelStride;
	protected int RedOffset;
	protected int GreenOffset;
	protected int BlueOffset;
	protected bool HasAlpha;
	protected int BytesPerPixel;
	private PixelFormat2 header;
	protected PixelLayout()
	{
	}
	public PixelFormat2 GetHeader()
	{
		return this.header;
	}
	public void SetHeader(PixelFormat2 format)
	{
		this.ApplyHeader(format);
	}
	private void ApplyHeader(PixelFormat2 format)
	{
		this.header = format;
		int offset = -1;
		int step = 1;
		if (format.GetColorModel() == ColorSpace3.Bgr)
		{
			offset = 3;
			step = -1;
		}
		this.PixelStride = 3;
		this.RedOffset = offset = offset + step;
		this.GreenOffset = offset = offset + step;
		this.BlueOffset = offset = offset + step;
		this.HasAlpha = format.GetComponentCount() == 4;
		this.BytesPerPixel = format.GetComponentCount();
	}
}
