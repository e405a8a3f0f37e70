/// <summary>
/// Returns the size of the bounds reported by a render bridge made with a zero handle, or 1024 by
/// 768 if that throws a SecurityException.
/// </summary>
internal static class DisplayModeProvider
{
	public static PixelPoint GetDisplayMode()
	{
		PixelPoint result2 = new PixelPoint(1024, 768);
		PixelPoint result1;
		try
		{
			FloatRect bounds = RenderBridge.Create(System.IntPtr.Zero).GetPosition();
			FloatPoint size = bounds.GetSize();
			result1 = size.ToConvertedPoint();
		}
		catch (System.Security.SecurityException)
		{
			// ignored: default size will be used
			result1 = result2;
		}

		return result1;
	}
}
