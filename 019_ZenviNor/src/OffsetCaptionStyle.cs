/// <summary>
/// Gives a default drawing scale of 101 and a resource-string label.
/// </summary>
internal sealed class OffsetCaptionStyle : RegisteredEntity
{
	internal override double DefaultDrawingScale
	{
		get { return 101; }
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452814);
	}
}
