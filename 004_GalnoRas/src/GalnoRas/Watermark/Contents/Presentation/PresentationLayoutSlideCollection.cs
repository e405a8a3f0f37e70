/*
 * Builds a read-only list holding one wrapper per native layout slide, in native order, all
 * sharing the presentation and slide tracker.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Collection of presentation layout slides</summary>
	[ComVisible(false)]
	public class PresentationLayoutSlideCollection : ReadOnlyListBase<PresentationLayoutSlide> 
	{
		internal PresentationLayoutSlideCollection(PresentationContent presentation, IGlobalLayoutSlideCollection layoutSlides, WatermarkStrategyRegistry<ContentPart2> slideTracker) 
		{
			foreach (ILayoutSlide layoutSlide in layoutSlides) 
			{
				this.GetItems().Add(new PresentationLayoutSlide(presentation, slideTracker, layoutSlide));
			}
		}

		/// <summary>
		/// Matches by reference against each wrapper's base slide, returning null when no wrapper
		/// holds it.
		/// </summary>
		internal PresentationLayoutSlide FindLayoutSlide(ILayoutSlide layoutSlide) 
		{
			foreach (PresentationLayoutSlide slide in this)
			{
				if (layoutSlide == slide.GetBaseSlide()) return slide;
            }

			return null;
		}
	}
}
