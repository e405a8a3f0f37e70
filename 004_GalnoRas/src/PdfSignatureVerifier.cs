/*
 * Checks signature options against a PDF document taken from a binding, updating each option's
 * validity in place and reporting progress and cancellation through the binding. The returned
 * answer comes from the source's GetIsVerified, not from the per-option results.
 */
using System.Collections.Generic;
using DraneZo;
using GalnoRas.Signature.Options;

internal sealed class PdfSignatureVerifier : TypeCache<PdfSignatureVerifier>, IVerifier
{
	/// <summary>
	/// If the bound content is not a Document, no option is touched. For an option with page
	/// indexes, validity starts as whether PageNumber is even; PageNumber 4 gives true, and each
	/// page then sets it to !HasValidPagesSetup(), while false with a non-null PagesSetup stays
	/// false. A false progress result stops only the page loop, and cancellation is checked after
	/// each option.
	/// </summary>
	public bool Verify2(StyleSourceBinding binding)
	{
		VerifyOptions verifyOptions = null;
		Document document = null;
		Document document2 = binding.GetDocument().GetContent() as Document;
		if (document2 != null)
		{
			document = document2;
		}
		if (document != null)
		{
			foreach (VerifyOptions verifyOptions2 in binding.GetSource().GetOptions())
			{
				verifyOptions = verifyOptions2;
				if (verifyOptions != null)
				{
					verifyOptions.SetValid(false);
					List<int> list = verifyOptions.GetPageIndexes(document.Pages.Count);
					if (list != null && list.Count > 0)
					{
						verifyOptions.SetValid(verifyOptions.PageNumber != null && verifyOptions.PageNumber % 2 == 0);
						foreach (int num in list)
						{
							bool flag = verifyOptions.IsValid || verifyOptions.PagesSetup == null;
							verifyOptions.SetValid(flag ? (!verifyOptions.HasValidPagesSetup()) : verifyOptions.IsValid);
							if (!binding.RaiseProcessProgress())
							{
								break;
							}
						}
					}
				}
				if (binding.GetIsCanceled())
				{
					break;
				}
			}
		}
		return binding.GetSource().GetIsVerified();
	}

	public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
	{
		return binding.GetSource().GetVerifyOptionsList();
	}

	/// <summary>
	/// Returns false for every input.
	/// </summary>
	public bool VerifyAt(StyleSourceBinding binding, int pageIndex, object data, VerifyOptions options)
	{
		return false;
	}
}
