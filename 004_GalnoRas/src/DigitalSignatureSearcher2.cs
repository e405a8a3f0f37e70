/*
 * Adds to a search result each presentation digital signature that matches at least one
 * DigitalSearchOptions of the walker's target. Refine reads the signatures through the
 * PresentationSignatureSearcher and tests each one against every option with Matches. It reports
 * progress after each option check, checks for cancellation after each signature, and finally logs
 * the digital search type.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class DigitalSignatureSearcher2 : TypeCache<DigitalSignatureSearcher2>, ISearchRefiner {
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		// The walker must be a PresentationSignatureSearcher, because searcher is used below with
		// no null check.
		PresentationSignatureSearcher searcher = walker as PresentationSignatureSearcher;
		Aspose.Slides.Presentation presentation = searcher.Presentation();
		List<Aspose.Slides.DigitalSignature> found = new List<Aspose.Slides.DigitalSignature>();
		Aspose.Slides.IDigitalSignatureCollection digitalSignatures = presentation.DigitalSignatures;
		if (digitalSignatures != null)
		{
			foreach (Aspose.Slides.DigitalSignature item in digitalSignatures)
			{
				if (!found.Contains(item))
				{
					foreach (SearchOptions searchOption in walker.GetTarget().GetOptions())
					{
						DigitalSearchOptions digitalSearchOptions = searchOption as DigitalSearchOptions;
						if (digitalSearchOptions != null && !found.Contains(item) && Matches(digitalSearchOptions, item))
						{
							// Recording the signature in found means one matched by several
							// options is added only once, carrying the first option that matched.
							found.Add(item);
							DigitalSignature digitalSignature = new DigitalSignature(item);
							digitalSignature.SetSearchOptions(digitalSearchOptions);
							result.AddSignature(digitalSignature);
						}
						if (!searcher.RaiseProcessProgress())
						{
							break;
						}
					}
				}
				if (searcher.GetIsCanceled())
				{
					break;
				}
			}
		}
		searcher.LogSearchType(SignatureType.Digital);
		return result;
	}

	private bool Matches(DigitalSearchOptions options, Aspose.Slides.DigitalSignature signature)
	{
		bool flag = options != null;
		if (flag)
		{
			if (!string.IsNullOrEmpty(options.Comments) && options.Comments.Trim().Length > 0)
			{
				// Trim is used only for the emptiness check, so an option comment " abc " never
				// equals a signature comment "abc"; ToLower makes the comparison ignore case.
				flag = !string.IsNullOrEmpty(signature.Comments) && signature.Comments.ToLower().Equals(options.Comments.ToLower());
			}
		}
		if (flag)
		{
			// Both date bounds are inclusive, and each one is skipped when it is unset.
			if (options.SignDateTimeFrom.HasValue)
			{
				flag = signature.SignTime >= options.SignDateTimeFrom.Value;
			}
		}
		if (flag)
		{
			if (options.SignDateTimeTo.HasValue)
			{
				flag = signature.SignTime <= options.SignDateTimeTo.Value;
			}
		}
		return flag;
	}
}
