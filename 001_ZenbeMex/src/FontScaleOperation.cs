/// <summary>
/// Applies a length by setting it as the font scale on the context's formatting.
/// </summary>
internal sealed class FontScaleOperation : LengthAdjustment
{
	public FontScaleOperation(OperationContext context) : base(LayoutType.FontScale, context)
	{
	}

	internal override void ApplyLength(float length)
	{
		this.GetContext().GetFormatting().SetFontScale(length);
	}
}
