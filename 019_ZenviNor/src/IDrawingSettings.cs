/// <summary>
/// Drawing queries: palette, frame, header, bounds, scale, size, padding and offset, plus boolean
/// format flags such as alpha, compression and tiling.
/// </summary>
internal interface IDrawingSettings
{
	ColorMode8 Palette();

	int FrameIndex();

	ImageHeader3 Settings();

	IntRectangle Bounds();

	float ScaleX();

	float ScaleY();

	int Width();

	int Height();

	int Padding();

	int Offset();

	bool IsAnimated();

	bool HasAlpha();

	bool IsIndexed();

	bool IsCompressed();

	bool IsPremultiplied();

	bool IsTiled();

	bool IsSupported();

	bool HasClip();
}
