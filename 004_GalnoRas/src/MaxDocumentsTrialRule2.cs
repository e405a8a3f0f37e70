/*
 * Trial rule over signature search results that also holds a current job writer and a list of
 * per-file result holders. The constructor passes cached instances from TypeCache to the base and
 * sets an archive extractor as the content handler. AddResult wraps a file info in a new holder
 * and appends it to the list. Results(value) can replace that list wholesale.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal sealed class MaxDocumentsTrialRule2 : SearchResultWalker, IJobHolder
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IDocumentWriter currentJob;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private List<DocumentResultHolder> results = new List<DocumentResultHolder>();

	internal MaxDocumentsTrialRule2(GalnoRas.Signature.SignatureSettings settings)
		: base(TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), settings)
	{
		SetContentHandler((IDocumentLoader2)TypeCache<ArchiveExtractor>.GetOrCreate());
	}

	public IDocumentWriter CurrentJob()
	{
		return currentJob;
	}

	public void SetCurrentJob(IDocumentWriter value)
	{
		currentJob = value;
	}

	public List<DocumentResultHolder> Results()
	{
		return results;
	}

	public void Results(List<DocumentResultHolder> value)
	{
		results = value;
	}

	internal override void Visit(SearchResult searchResult, SearchOptions options, SignatureSearchParameters trialItem, BarcodeVerifier2.SearchHandler context)
	{
		// Any call fails, so this walker must not be used to visit search results.
		throw new InvalidOperationException();
	}

	internal override int GetTrialPageLimit()
	{
		return ProbeConfig.acyn.ceas();
	}

	internal override string GetTrialPageLimitKey()
	{
		return "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";
	}

	internal DocumentResultHolder AddResult(IFileInfo fileInfo)
	{
		DocumentResultHolder result = new DocumentResultHolder(fileInfo);
		Results().Add(result);
		return result;
	}
}
