/*
 * Renders pages of a PltImage through the CAD page renderer base. Page bounds come from the page's
 * own Recalculate. Each page is rebuilt by saving it to memory and loading it back, with the
 * rasterization draw color and line scale when UseDrawColor is selected. Its children are then
 * copied into a new node that CreatePage returns.
 */
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Plt;
using ZenviNor.ImageOptions;

internal sealed class PltImageExporter2 : CadPageRenderer
{
	private PltImage GetPltImage()
	{
		return (PltImage)GetSourceImage();
	}

	protected override bool GetPageBounds(int pageIndex, out Vector3D2 min, out Vector3D2 max)
	{
		// Seeded inverted, min at the largest double and max at its negation, so Recalculate can
		// widen them from the page contents.
		min = new Vector3D2(1.7976931348623157E+308, 1.7976931348623157E+308, 1.7976931348623157E+308);
		max = new Vector3D2(-1.7976931348623157E+308, -1.7976931348623157E+308, -1.7976931348623157E+308);
		GetPltImage().Pages[pageIndex].Recalculate(ref min, ref max, null, false);
		return true;
	}

	protected override VisitableNode2 CreatePage(int pageIndex)
	{
		VisitableNode2 pageNode = new VisitableNode2();
		ToleranceValue page = GetPltImage().Pages[pageIndex];
		using (MemoryStream memoryStream = new MemoryStream())
		{
			StreamImageIO imageIO = new StreamImageIO();
			// Any draw type other than UseDrawColor saves the page as it is; UseDrawColor saves it
			// with the option's A, R, G and B components and its LineScale.
			if (GetRasterizationOptions().DrawType != CadDrawTypeMode.UseDrawColor)
			{
				imageIO.Save(memoryStream, page);
			}
			else
			{
				imageIO.Save(memoryStream, page, ArgbColor3.FromArgb(GetRasterizationOptions().DrawColor.A, GetRasterizationOptions().DrawColor.R, GetRasterizationOptions().DrawColor.G, GetRasterizationOptions().DrawColor.B), GetRasterizationOptions().LineScale);
			}
			// Rewind so Load reads the bytes just written from the start; after Save the position
			// is at the end of the data.
			memoryStream.Seek(0L, SeekOrigin.Begin);
			page = (ToleranceValue)imageIO.Load(memoryStream);
		}
		// Children are walked from last to first, so the node receives them in reverse order, with
		// a cancellation check before each one that can stop the loop by throwing.
		for (int num = page.ChildCount() - 1; num >= 0; num--)
		{
			GetCancellationToken().ThrowIfCancellationRequested();
			pageNode.AddChild(page[num]);
		}
		return pageNode;
	}

	protected override ImageFormatKind2 GetPageOrientation()
	{
		return ImageFormatKind2.Grayscale;
	}

	internal override void ApplyPenOptions(PenOptions options)
	{
		DashPatternHelper.SetPenOptions(options);
	}
}
