/*
 * Collects the digital signatures of the search context's workbook that satisfy any
 * DigitalSearchOptions among the walker target's options. Each match is wrapped in a domain
 * DigitalSignature tagged with the options it met and added to the result. Progress is raised
 * after each option check, and cancellation is checked after each signature. The Digital search
 * type is logged even when the workbook has no signatures.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using Aspose.Cells.DigitalSignatures;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using CellsDigitalSignature = Aspose.Cells.DigitalSignatures.DigitalSignature;

internal sealed class DigitalSignatureSearcher : TypeCache<DigitalSignatureSearcher>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		SearchContext searchContext = walker as SearchContext;
		Workbook workbook = searchContext.__nca47a22cc80e79ffa814b786();
		List<CellsDigitalSignature> list = new List<CellsDigitalSignature>();
		DigitalSignatureCollection digitalSignature = workbook.GetDigitalSignature();
		bool flag = digitalSignature != null;
		if (flag)
		{
			foreach (CellsDigitalSignature digitalSignature2 in digitalSignature)
			{
				// The match list lets a signature be added only once, under the first options it
				// satisfies.
				bool flag2 = !list.Contains(digitalSignature2);
				if (flag2)
				{
					foreach (SearchOptions searchOptions in walker.GetTarget().aezw())
					{
						DigitalSearchOptions digitalSearchOptions = searchOptions as DigitalSearchOptions;
						bool flag3 = digitalSearchOptions != null && !list.Contains(digitalSignature2) && this.Matches(digitalSearchOptions, digitalSignature2);
						if (flag3)
						{
							list.Add(digitalSignature2);
							GalnoRas.Signature.Domain.DigitalSignature digitalSignature3 = new GalnoRas.Signature.Domain.DigitalSignature(digitalSignature2);
							digitalSignature3.SetSearchOptions(digitalSearchOptions);
							result.AddSignature(digitalSignature3);
						}
						// A false return stops checking further options for this signature only;
						// the outer loop still continues unless the context reports cancellation.
						if (!searchContext.RaiseProcessProgress())
						{
							break;
						}
					}
				}
				if (searchContext.GetIsCanceled())
				{
					break;
				}
			}
		}
		searchContext.LogSearchType(SignatureType.Digital);
		return result;
	}

	/// <summary>
	/// All set criteria must hold: non-blank Comments must equal the signature's comments ignoring
	/// case, and SignTime must lie between From and To, both inclusive. Criteria that are not set
	/// pass.
	/// </summary>
	private bool Matches(DigitalSearchOptions options, CellsDigitalSignature signature)
	{
		bool flag = options != null;
		if (flag && !string.IsNullOrEmpty(options.Comments) && options.Comments.Trim().Length > 0)
		{
			flag = (!string.IsNullOrEmpty(signature.Comments) && signature.Comments.ToLower().Equals(options.Comments.ToLower()));
		}
		bool flag2 = flag;
		if (flag2)
		{
			DateTime? signDateTimeFrom = options.SignDateTimeFrom;
			bool flag3 = signDateTimeFrom != null;
			if (flag3)
			{
				flag2 = (signature.SignTime >= options.SignDateTimeFrom.Value);
			}
		}
		bool flag4 = flag2;
		if (flag4)
		{
			DateTime? signDateTimeTo = options.SignDateTimeTo;
			bool flag5 = signDateTimeTo != null;
			if (flag5)
			{
				flag4 = (signature.SignTime <= options.SignDateTimeTo.Value);
			}
		}
		return flag4;
	}
}
