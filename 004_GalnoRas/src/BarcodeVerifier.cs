/*
 * Checks a word-processing document for barcode signatures stored as images. For each barcode
 * option it selects pages, then scans either all shapes or the first section's primary header or
 * footer. It decodes image bytes through BarcodeVerifier2.VerifyBarcode and imports each visible
 * result into the option. Hits strike entries from a working page list, whose final size grades
 * the option, and the method returns the source's IsVerified.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class BarcodeVerifier : TypeCache<BarcodeVerifier>, IVerifier
{
	public bool Verify2(StyleSourceBinding context)
	{
		Document document = context.GetDocument().GetNativeDocument() as Document;
		if (document != null)
		{
			foreach (VerifyOptions options in context.GetSource().GetVerifyOptions())
			{
				BarcodeVerifyOptions barcodeOptions = options as BarcodeVerifyOptions;
				if (barcodeOptions != null)
				{
					// Every option starts as invalid, so a path that never reaches the final
					// SetValid, such as an empty page list or a missing header or footer, leaves
					// it false.
					barcodeOptions.SetValid(false);
					List<int> pageIndexes = barcodeOptions.GetPageIndexes(document.PageCount);
					int initialCount = pageIndexes.Count;
					if (pageIndexes != null && pageIndexes.Count > 0)
					{
						LayoutCollector collector = new LayoutCollector(document);
						if (barcodeOptions.ShapePosition == ShapePosition.Default)
						{
							foreach (Node node in document.GetChildNodes(NodeType.Shape, true))
							{
								Shape shape = (Shape)node;
								int pageIndex = collector.GetStartPageIndex(shape);
								if (pageIndexes.Contains(pageIndex) && shape.ShapeType == ShapeType.Image)
								{
									if (shape.ImageData?.ImageBytes != null)
									{
										using (MemoryStream stream = new MemoryStream(shape.ImageData.ImageBytes))
										{
											SignatureSettings2 signature = BarcodeVerifier2.VerifyBarcode(stream, barcodeOptions);
											if (signature.Visible())
											{
												signature.SetBoundsFromCellsShape(shape);
												barcodeOptions.ImportSignature(signature);
												// Removing the page makes later shapes on it fail
												// the Contains test, so each selected page yields at
												// most one imported barcode.
												pageIndexes.Remove(pageIndex);
											}
										}
									}
								}
								// A false return from the progress callback stops the shape scan;
								// the option is still graded on what was found so far.
								if (!context.RaiseProcessProgress())
								{
									break;
								}
							}
						}
						else
						{
							HeaderFooter headerFooter = null;
							switch (barcodeOptions.ShapePosition)
							{
								case ShapePosition.Header:
									headerFooter = document.FirstSection.HeadersFooters[HeaderFooterType.HeaderPrimary];
									break;
								case ShapePosition.Footer:
									headerFooter = document.FirstSection.HeadersFooters[HeaderFooterType.FooterPrimary];
									break;
							}
							if (headerFooter == null)
							{
								// Moves on to the next option without reaching the cancellation
								// check below.
								continue;
							}
							foreach (Node node in headerFooter.GetChildNodes(NodeType.Shape, true))
							{
								Shape shape = (Shape)node;
								bool isInHeaderFooter = shape.GetAncestor(NodeType.HeaderFooter) != null;
								bool isImage = shape.ShapeType == ShapeType.Image;
								bool hasImageBytes = shape.ImageData?.ImageBytes != null;
								if (isImage & hasImageBytes & isInHeaderFooter)
								{
									using (MemoryStream stream = new MemoryStream(shape.ImageData.ImageBytes))
									{
										SignatureSettings2 signature = BarcodeVerifier2.VerifyBarcode(stream, barcodeOptions);
										if (signature.Visible())
										{
											signature.SetBoundsFromCellsShape(shape);
											barcodeOptions.ImportSignature(signature);
											// This branch does not look up a page, so each hit
											// removes one index from the end of the list rather
											// than a specific page.
											if (pageIndexes.Count > 0)
											{
												pageIndexes.RemoveAt(pageIndexes.Count - 1);
											}
										}
									}
								}
								if (!context.RaiseProcessProgress())
								{
									break;
								}
							}
						}
						// With a page selection every selected page needs a barcode; otherwise one
						// hit suffices. Example: pages [0,1,2] with hits on 0 and 2 leave [1],
						// which is invalid with a selection and valid without one.
						barcodeOptions.SetValid(barcodeOptions.HasPageSelection() ? pageIndexes.Count == 0 : pageIndexes.Count < initialCount);
					}
				}
				// Cancellation is checked only after an option is done, so the current option
				// always finishes first.
				if (context.GetIsCanceled())
				{
					break;
				}
			}
		}
		return context.GetSource().IsVerified();
	}

	public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding context)
	{
		return context.GetSource().GetVerifyOptions();
	}

	public bool VerifyAt(StyleSourceBinding context, int pageIndex, object page, VerifyOptions options)
	{
		return false;
	}
}
