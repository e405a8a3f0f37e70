/*
 * Finds barcode signatures in a loaded image. For each barcode option in the search set it builds
 * recognition settings and hands the image to the searcher, which fills the shared result through
 * the factory callback below. When the holder is not an ImageSignatureSearcher or has no image,
 * the result comes back unchanged.
 */
using Aspose.BarCode.BarCodeRecognition;
using SelneNo;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Handles barcode sign search.
/// </summary>
internal sealed class ImagesBarcodeSearch : SingletonBase<ImagesBarcodeSearch>, ISearchHandler
{
	#region Methods

	/// <summary>
	/// Searches barcode signatures in the image.
	/// </summary>
	public SearchResult Search(SearchResult result, SearchOptionsHolder cache)
	{
		ImageSignatureSearcher searcher = cache as ImageSignatureSearcher;
		if (searcher != null)
		{
			Image image = searcher.Image();

			if (image != null)
			{
				foreach (SearchOptions searchOption in cache.SearchOptions().GetItems())
				{
					ImagesSearchBarcodeOptions barcodeOption = searchOption as ImagesSearchBarcodeOptions;
					if (barcodeOption != null)
					{
						SearchSettings settings = barcodeOption.BuildBarcodeSearchParameters();
						// The searcher calls CreateBarcodeSignature for each recognized barcode,
						// so the concrete signature type is chosen by this handler.
						searcher.ProcessImage(result, image, settings, new BarcodeHelper.SearchInvoker(CreateBarcodeSignature));
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Wraps one recognition result together with the option that found it.
	/// </summary>
	private BaseSignature CreateBarcodeSignature(BarCodeReader nativeResult, SearchOptions option)
	{
		return new ImagesBarcodeSignature(nativeResult, option);
	}
	#endregion
}
