/*
 * Finds the document's digital signatures that match any of the current search's digital search
 * options and adds each match to the result once. Refine gets the document from the walker, which
 * must also be an ISearchContext. It checks every signature against every DigitalSearchOptions
 * using MatchesSignature. Each match is wrapped as a domain signature tagged with the option that
 * matched it. Progress is reported after each option check, and the digital search type is logged
 * at the end.
 */
using System;
using System.Collections.Generic;

internal sealed class DigitalSignatureSearcher3 : TypeCache<DigitalSignatureSearcher3>, ISearchRefiner
{
	public global::GalnoRas.Signature.Domain.SearchResult Refine(global::GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker options)
	{
		ISearchContext searchProviderContext = options as ISearchContext;
		global::ZenbeMex.Document doc = searchProviderContext.GetDocument();
		List<global::ZenbeMex.DigitalSignatures.DigitalSignature> list = new List<global::ZenbeMex.DigitalSignatures.DigitalSignature>();
		if (doc.DigitalSignatures != null)
		{
			foreach (global::ZenbeMex.DigitalSignatures.DigitalSignature digitalSignature in doc.DigitalSignatures)
			{
				if (!list.Contains(digitalSignature))
				{
					foreach (global::GalnoRas.Signature.Options.SearchOptions searchOption in options.GetTarget().GetSearchOptions())
					{
						// The repeated Contains check stops a signature from being added again
						// after it has matched an earlier option, so the first matching option is
						// the one recorded on it.
						if (searchOption is global::GalnoRas.Signature.Options.DigitalSearchOptions digitalSearchOptions && !list.Contains(digitalSignature) && MatchesSignature(digitalSearchOptions, digitalSignature))
						{
							list.Add(digitalSignature);
							global::GalnoRas.Signature.Domain.DigitalSignature signature = new global::GalnoRas.Signature.Domain.DigitalSignature(digitalSignature);
							signature.SetSearchOptions(digitalSearchOptions);
							result.AddSignature(signature);
						}
						// A false result from progress only stops checking options for the current
						// signature; the outer loop continues unless the context reports
						// cancellation.
						if (!searchProviderContext.RaiseProcessProgress())
						{
							break;
						}
					}
				}
				if (searchProviderContext.GetIsCanceled())
				{
					break;
				}
			}
		}
		searchProviderContext.LogSearchType(global::GalnoRas.Signature.Domain.SignatureType.Digital);
		return result;
	}

	private bool MatchesSignature(global::GalnoRas.Signature.Options.DigitalSearchOptions options, global::ZenbeMex.DigitalSignatures.DigitalSignature signature)
	{
		// A null option never matches. Each filter is applied only when it is set, and all set
		// filters must pass. Text filters that are empty or only whitespace are ignored; the
		// others need an exact, case-insensitive match, so "Approved" matches "APPROVED" but not
		// "Approved ". Both date bounds are inclusive.
		bool matches = options != null;
		if (matches && !string.IsNullOrEmpty(options.Comments) && options.Comments.Trim().Length > 0)
		{
			matches = !string.IsNullOrEmpty(signature.Comments) && signature.Comments.ToLower().Equals(options.Comments.ToLower());
		}
		if (matches)
		{
			DateTime? signDateTimeFrom = options.SignDateTimeFrom;
			if (signDateTimeFrom.HasValue)
			{
				matches = signature.SignTime >= signDateTimeFrom.Value;
			}
		}
		if (matches)
		{
			DateTime? signDateTimeTo = options.SignDateTimeTo;
			if (signDateTimeTo.HasValue)
			{
				matches = signature.SignTime <= signDateTimeTo.Value;
			}
		}
		if (matches && !string.IsNullOrEmpty(options.SubjectName) && options.SubjectName.Trim().Length > 0)
		{
			matches = !string.IsNullOrEmpty(signature.SubjectName) && signature.SubjectName.ToLower().Equals(options.SubjectName.ToLower());
		}
		if (matches && !string.IsNullOrEmpty(options.IssuerName) && options.IssuerName.Trim().Length > 0)
		{
			matches = !string.IsNullOrEmpty(signature.IssuerName) && signature.IssuerName.ToLower().Equals(options.IssuerName.ToLower());
		}
		return matches;
	}
}
