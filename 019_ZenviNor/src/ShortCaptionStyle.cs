/// <summary>
/// Gives a default drawing scale of 7 and a resource-string label.
/// </summary>
internal sealed class ShortCaptionStyle : RegisteredEntity
{
	internal override double DefaultDrawingScale
	{
		get { return 7; }
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923451917);
	}
}
