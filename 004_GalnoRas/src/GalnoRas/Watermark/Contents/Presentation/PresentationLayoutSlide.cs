/*
 * Wraps a layout slide and links it to the wrapper of its master, found by reference in the
 * presentation's master slide collection. That collection must therefore exist first. The link
 * stays null when the native slide has no master or no wrapper matches.
 */
using System.Runtime.InteropServices;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Presentation layout slide element</summary>
	[ComVisible(false)]
	public class PresentationLayoutSlide : PresentationBaseSlide 
	{
		private PresentationMasterSlide masterSlide;

		internal PresentationLayoutSlide(PresentationContent presentation, WatermarkStrategyRegistry<ContentPart2> slideTracker, ILayoutSlide slide) : base(presentation, slideTracker, slide) 
		{
			if (slide.MasterSlide != null) SetMasterSlide(presentation.MasterSlides.FindMasterSlide(slide.MasterSlide));
		}

		/// <summary>Gets the master slide</summary>
		public PresentationMasterSlide MasterSlide 
		{
			get { return masterSlide; }
		}

		private void SetMasterSlide(PresentationMasterSlide masterSlide) 
		{
			this.masterSlide = masterSlide;
		}
	}
}
