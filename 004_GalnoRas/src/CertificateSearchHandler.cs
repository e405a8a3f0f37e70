/*
 * Adds certificate-based metadata signatures to a search result. Refine runs only when the walker
 * is a CertificateSignature that has a signing certificate. It checks each of the signature
 * collection's metadata signatures against the target's CertificateSearchOptions through IsMatch,
 * and appends the matches to result.Signatures.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class CertificateSearchHandler : TypeCache<CertificateSearchHandler>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		if (walker is CertificateSignature certificateSignature && certificateSignature.SigningCertificate() != null)
		{
			List<MetadataSignature> list = new List<MetadataSignature>();
			foreach (MetadataSignature signature in certificateSignature.GetSignatureCollection().GetMetadataSignatures())
			{
				foreach (SearchOptions searchOptions in walker.GetTarget().GetSearchOptions())
				{
					// A null page list passes the page test because null != 0. The Contains check
					// stops a signature that matches several options from being added more than
					// once.
					if (searchOptions is CertificateSearchOptions certificateOptions && searchOptions.GetPageNumbers(1)?.Count != 0 && IsMatch(signature, certificateOptions) && !list.Contains(signature))
					{
						list.Add(signature);
					}
				}
			}
			result.Signatures.AddRange(list);
		}
		return result;
	}

	private bool IsMatch(MetadataSignature signature, CertificateSearchOptions options)
	{
		object value = signature.Value;
		// A null Value stays null here rather than becoming an empty string.
		string text = ((value != null) ? value.ToString() : null);
		CertificateSearchOptions searchOptions = options;
		return BarcodeVerifier2.MatchText(text, searchOptions.Text, options.MatchType, (IDataEncryption)null).IsSuccess();
	}
}
