/*
 * Wraps a notes slide, overriding the size so it reports the presentation content's notes slide
 * width and height.
 */
using System.Runtime.InteropServices;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Presentation notes slide element</summary>
	[ComVisible(false)]
	public class PresentationNotesSlide : PresentationBaseSlide 
	{
		private readonly PresentationContent content;

		internal PresentationNotesSlide(PresentationContent presentation, WatermarkStrategyRegistry<ContentPart2> slideTracker, INotesSlide slide) : base(presentation, slideTracker, slide) 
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
