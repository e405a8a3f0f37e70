/*
 * Finds barcode signatures in the images of a loaded word-processing document. Each barcode search
 * option gets its own recognition settings, and the searcher scans the document's images and adds
 * a signature to the shared result for every hit.
 */
using Aspose.BarCode.BarCodeRecognition;
using ZenbeMex;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Handles barcode sign search.
/// </summary>
internal sealed class WordsBarcodeSearch : SingletonBase<WordsBarcodeSearch>, ISearchHandler
{
	#region Methods

	/// <summary>
	/// Searches barcode signatures in the document.
	/// </summary>
	public SearchResult Search(SearchResult result, SearchOptionsHolder cache)
	{
		ImageSignatureSearch searcher = cache as ImageSignatureSearch;
		if (searcher != null)
		{
			Document document = searcher.GetDocument3();

			if (document != null)
			{
				foreach (SearchOptions searchOption in cache.SearchOptions().GetItems())
				{
					WordsSearchBarcodeOptions barcodeOption = searchOption as WordsSearchBarcodeOptions;
					if (barcodeOption != null)
					{
						SearchSettings settings = barcodeOption.BuildBarcodeSearchParameters();
						// The callback builds the signature objects, so the searcher can scan
						// images without knowing the result type.
						searcher.AddSignaturesFromImages(result, document, settings, new BarcodeHelper.SearchInvoker(CreateBarcodeSignature));
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Pairs one recognition result with the option that produced it.
	/// </summary>
	private BaseSignature CreateBarcodeSignature(BarCodeReader nativeResult, SearchOptions option)
	{
		return new WordsBarcodeSignature(nativeResult, option);
	}
	#endregion
}
