/// <summary>
/// Locator of fixed size whose Width and Height return the values given at construction; the image
/// passed in is stored but is reachable only through private accessors.
/// </summary>
internal sealed class ImageSize3 : PdfLocatorBase
{
	private int width;

	private int height;

	private SelneNo.Image image;

	public ImageSize3(
		int a,
		int b,
		SelneNo.Image c)
	{
		SetImage(c);
		width = a;
		height = b;
	}

	private SelneNo.Image GetImage()
	{
		return image;
	}

	private void
		SetImage(
			SelneNo.Image a)
	{
		image = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Width()
	{
		return width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Height()
	{
		return height;
	}
}
