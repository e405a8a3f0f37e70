/*
 * Builds a read-only list holding one wrapper per native master slide, in native order, all
 * sharing the presentation and slide tracker.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation
{
	/// <summary>Collection of presentation master slides</summary>
	[ComVisible(false)]
	public class PresentationMasterSlideCollection : ReadOnlyListBase<PresentationMasterSlide> 
	{
		internal PresentationMasterSlideCollection(PresentationContent presentation, IMasterSlideCollection masterSlides, WatermarkStrategyRegistry<ContentPart2> slideTracker) 
		{
			foreach (IMasterSlide masterSlide in masterSlides) 
			{
				this.GetItems().Add(new PresentationMasterSlide(presentation, slideTracker, masterSlide));
			}
		}

		/// <summary>
		/// Matches by reference against each wrapper's base slide, returning null when none holds
		/// it; layout slides use this to find their master.
		/// </summary>
		internal PresentationMasterSlide FindMasterSlide(IMasterSlide masterSlide) 
		{
			foreach (PresentationMasterSlide slide in this)
			{
				if (masterSlide == slide.GetBaseSlide()) return slide;
            }

			return null;
		}
	}
}
