/*
 * Wraps a master notes slide and reports the presentation content's notes slide width and height
 * as its size instead of the base slide dimensions.
 */
using System.Runtime.InteropServices;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Presentation master notes slide element</summary>
	[ComVisible(false)]
	public class PresentationMasterNotesSlide : PresentationBaseSlide 
	{
		private readonly PresentationContent content;

		internal PresentationMasterNotesSlide(PresentationContent presentation, WatermarkStrategyRegistry<ContentPart2> slideTracker, IMasterNotesSlide slide) : base(presentation, slideTracker, slide) 
		{
			content = presentation;
		}

		internal override double GetSlideWidth()
		{
			return content.NotesSlideWidth;
		}
		internal override double GetSlideHeight()
		{
			return content.NotesSlideHeight;
		}
	}
}
