using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Presentation;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

/// <summary>
/// Lazily yields watermark candidates for one slide. For each shape, it yields the shape itself
/// when shape search is on and the criteria match. When hyperlink search is on, it also tries one
/// hyperlink candidate per action type for the shape and for each of its formatted text fragments.
/// Because this is an iterator, no work happens until the caller enumerates.
/// </summary>
internal sealed class PresentationWatermarkSearch2 : ContentSearcher<PresentationBaseSlide>
{
	public override IEnumerable<PossibleWatermark> SearchContentPart(PresentationBaseSlide slide, SearchCriteria criteria, SearchableObjects objects)
	{
		PresentationSearchableObjects searchableObjects = objects.PresentationSearchableObjects;
		// When neither flag is set, the method yields nothing and never touches slide.Shapes.
		if ((searchableObjects & (PresentationSearchableObjects.Shapes | PresentationSearchableObjects.Hyperlinks)) == 0)
		{
			yield break;
		}
		foreach (PresentationShape shape in slide.Shapes)
		{
			// The shape wrapper is built even when only hyperlinks are searched. Hyperlink
			// candidates take it as their parent, and its text fragments are read from it.
			PresentationShapePossibleWatermark shapeWatermark = new PresentationShapePossibleWatermark(shape, slide.Shapes);
			if ((searchableObjects & PresentationSearchableObjects.Shapes) != 0 && criteria.Matches(shapeWatermark))
			{
				yield return shapeWatermark;
			}
			if ((searchableObjects & PresentationSearchableObjects.Hyperlinks) != 0)
			{
				// This steps through the enum's numeric values, from MouseClick up to MouseOver
				// inclusive.
				for (PresentationHyperlinkActionType actionType = PresentationHyperlinkActionType.MouseClick; actionType <= PresentationHyperlinkActionType.MouseOver; actionType++)
				{
					PresentationHyperlinkPossibleWatermark hyperlinkWatermark = new PresentationHyperlinkPossibleWatermark(shapeWatermark, shape, actionType);
					if (criteria.Matches(hyperlinkWatermark))
					{
						yield return hyperlinkWatermark;
					}
					// Each fragment gets its own candidate for the current action type, separate
					// from the whole-shape one.
					foreach (PresentationFormattedTextFragment fragment in shapeWatermark.FormattedTextFragments)
					{
						hyperlinkWatermark = new PresentationHyperlinkPossibleWatermark(shapeWatermark, fragment, actionType);
						if (criteria.Matches(hyperlinkWatermark))
						{
							yield return hyperlinkWatermark;
						}
					}
				}
			}
		}
	}
}
