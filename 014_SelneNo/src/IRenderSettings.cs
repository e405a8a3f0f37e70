using SelneNo;

internal interface IRenderSettings : IPageSettings
{
	SmoothingMode GetSmoothingMode();

	void SetSmoothingMode(SmoothingMode value);

	CompositingQuality GetCompositingQuality();

	void SetCompositingQuality(CompositingQuality value);

	InterpolationMode GetInterpolationMode();

	void SetInterpolationMode(InterpolationMode value);

	TextRenderingHint GetTextRenderingHint();

	void SetTextRenderingHint(TextRenderingHint value);

	void RenderImage(Image newValue);

	/// <summary>
	/// Image and Rectangle resolve to SelneNo types. Only Bitmap and Graphics are
	/// System.Drawing types, which is why they are fully qualified.
	/// </summary>
	void RenderImage(Image newValue, System.Drawing.Bitmap image, System.Drawing.Graphics graphics);

	Rectangle MeasureBounds(System.Drawing.Graphics graphics);
}
