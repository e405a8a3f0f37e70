/*
 * Works on the slides of a wrapped presentation: Render deletes hidden slides, and
 * GetPresentationSlides converts slides into PresentationSlide objects through one shared
 * PresentationSlideMapper.
 */
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Logging;

internal sealed class PresentationSlideReader : ElementBase4
{
	private readonly PresentationSlideMapper slideMapper;

	public PresentationSlideReader(PresentationDocument document)
		: base(document)
	{
		slideMapper = new PresentationSlideMapper();
	}

	public override void Render()
	{
		// Walks from the last slide down, so each removal shifts only slides that have already
		// been visited.
		for (var i = GetInner().GetValue().Slides.Count - 1; i >= 0; i--)
		{
			var iSlide = GetInner().GetValue().Slides[i];
			if (iSlide.Hidden)
				iSlide.Remove();
		}
	}

	public PresentationSlide[] GetPresentationSlides()
	{
		var list = new List<PresentationSlide>();
		foreach (ISlide iSlide in GetInner().GetValue().Slides)
		{
			if (!iSlide.Hidden)
				continue;
			// A slide that fails to map is logged and skipped; if none map, null is returned
			// rather than an empty array.
			try
			{
				list.Add(slideMapper.ToPresentationSlide(iSlide));
			}
			catch
			{
				Logging.LogWarning("Get PresentationSlide Error");
			}
		}
		if (list.Count == 0)
			return null;
		return list.ToArray();
	}
}
