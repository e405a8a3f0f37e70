/*
 * Runs signature verification over a document's pages. Verify checks the pages that the options
 * select, using one verifier, and stores the outcome on the options. VerifyAll calls Verify for
 * each options object of type TOptions that the handler supplies, then reads the overall result
 * from the data source.
 */
using GalnoRas.Signature.Options;
using System.Collections.Generic;

internal static class SignatureVerifier6
{
	internal static bool Verify(IVerifier handlerWrapper, ISignatureVerifier pageVerifier, StyleSourceBinding data, VerifyOptions options)
	{
		LoadResult document = data.GetDocument();
		int num = document.GetItemCount();
		List<int> list = options.GetPageIndexes(num);
		options.SetValid(false);
		if (list != null && list.Count > 0)
		{
			// With a page selection, valid starts true and checking goes on only while each
			// checked page passes; without one, it starts false and checking stops once any page
			// passes. If both verifiers are null, a checked page leaves valid false.
			options.SetValid(options.HasPageSelection());
			foreach (int item in list)
			{
				if (options.HasPageSelection() && options.IsValid || !options.HasPageSelection() && !options.IsValid)
				{
					object signaturePage = document.GetItem(item);
					options.SetValid(false);
					if (handlerWrapper != null)
					{
						options.SetValid(handlerWrapper.VerifyAt(data, item, signaturePage, options));
					}
					else if (pageVerifier != null)
					{
						options.SetValid(pageVerifier.VerifyAt(data, item, signaturePage, options));
					}
				}
				// Progress is raised after every page, checked or skipped, and a false return ends
				// the loop early.
				if (!data.RaiseProcessProgress())
				{
					break;
				}
			}
		}
		return options.IsValid;
	}

	internal static bool VerifyAll<TOptions>(IVerifier handlerWrapper, StyleSourceBinding data) where TOptions : VerifyOptions
	{
		TOptions val = null;
		// A document with no content returns false without asking the handler for options.
		bool flag = data.GetDocument().GetContent() != null;
		if (flag)
		{
			foreach (VerifyOptions item in handlerWrapper.GetVerifyOptions(data))
			{
				TOptions val2 = item as TOptions;
				val = val2;
				if (val != null)
				{
					Verify(handlerWrapper, null, data, val);
				}
				if (data.GetIsCanceled())
				{
					break;
				}
			}
			// Verify's return values are discarded; the result comes from the source's own state.
			flag = data.GetSource().IsVerified();
		}
		return flag;
	}
}
