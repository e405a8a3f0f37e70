using GalnoRas.Watermark.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Presentation
{
	/// <summary>
	/// Represents charts collection of a <see cref="T:Aspose.Slides.ISlide"/> or a <see cref="T:Aspose.Slides.ILayoutSlide"/> or a <see cref="T:Aspose.Slides.IMasterSlide"/> or a Notes slide.
	/// </summary>
	[ComVisible(false)]
	public class PresentationChartCollection : ReadOnlyListBase<PresentationChart>
	{

		/// <summary>
		/// Wraps each shape that is an IChart, in shape-collection order, and skips every other
		/// shape. An empty shape collection gives an empty list.
		/// </summary>
		internal PresentationChartCollection(Aspose.Slides.IShapeCollection shapeCollection, PresentationBaseSlide baseSlide)
		{
			Aspose.Slides.Charts.IChart iChart = null;
			foreach (Aspose.Slides.IShape item in shapeCollection)
			{
				Aspose.Slides.Charts.IChart iChart2 = item as Aspose.Slides.Charts.IChart;
				if (iChart2 != null)
				{
					iChart = iChart2;
					GetItems().Add(new PresentationChart(iChart, baseSlide));
				}
			}
		}
	}
}
