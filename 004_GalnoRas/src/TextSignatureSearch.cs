/*
 * Finds text signatures in a document and adds them to a search result. Refine first collects each
 * TextSearchOptions target with its page list, creating one LayoutCollector and at most one
 * watermark signature. It then scans shapes and plain or rich text content controls, matching
 * their run text against each option. Finally it appends the watermark signature and logs a text
 * search. Shapes map to Native or Watermark through the shapeTypes table, and content controls
 * yield FormField signatures.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Markup;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

internal sealed class TextSignatureSearch : TypeCache<TextSignatureSearch>, ISearchRefiner
{
	/// <summary>
	/// Rectangle and TextBox shapes count as Native and TextPlainText shapes count as Watermark.
	/// FormField has no entry, so CreateShapeSignature never yields a FormField signature.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static Dictionary<TextSignatureImplementation, ShapeType[]> shapeTypes = new Dictionary<TextSignatureImplementation, ShapeType[]>
	{
		{
			TextSignatureImplementation.Native,
			new ShapeType[2]
			{
				ShapeType.Rectangle,
				ShapeType.TextBox
			}
		},
		{
			TextSignatureImplementation.Watermark,
			new ShapeType[1] { ShapeType.TextPlainText }
		}
	};

	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		// Without a search context or a document there is nothing to scan, so the result comes
		// back unchanged.
		ISearchContext context = walker as ISearchContext;
		if (context == null)
		{
			return result;
		}
		Document document = context.__n6fa24987a694deb89a487f5b();
		if (document == null)
		{
			return result;
		}
		List<TextSignature> list = new List<TextSignature>();
		LayoutCollector collector = null;
		TextSignature watermarkSignature = null;
		Dictionary<TextSearchOptions, List<int>> dictionary = new Dictionary<TextSearchOptions, List<int>>();
		foreach (SearchOptions item in walker.GetTarget().afaa())
		{
			TextSearchOptions textOptions = item as TextSearchOptions;
			if (textOptions == null)
			{
				continue;
			}
			List<int> pages = textOptions.GetPageNumbers(document.PageCount);
			// An option whose page list is empty selects no pages and is left out entirely.
			if (pages != null && pages.Count == 0)
			{
				continue;
			}
			dictionary.Add(textOptions, pages);
			// The collector is built only once an option survives. The watermark lookup is retried
			// with each later option until one of them yields a signature.
			if (collector == null)
			{
				collector = new LayoutCollector(document);
			}
			if (watermarkSignature == null)
			{
				watermarkSignature = FindWatermarkSignature(walker, document, textOptions);
			}
		}
		foreach (Shape shape in document.GetChildNodes(NodeType.Shape, true))
		{
			string text = GetShapeText(shape);
			if (text == null)
			{
				continue;
			}
			bool flag = false;
			// The page index comes from layout. It stays 0 only when no option was kept, and then
			// the dictionary is empty and the inner loop does nothing.
			int num = ((collector != null) ? collector.GetStartPageIndex(shape) : 0);
			foreach (KeyValuePair<TextSearchOptions, List<int>> pair in dictionary)
			{
				TextSearchOptions options = pair.Key;
				bool inHeaderFooter = shape.GetAncestor(NodeType.HeaderFooter) != null;
				bool isDefaultPosition = options.ShapePosition == ShapePosition.Default;
				// With the default position a shape must start on one of the option's pages. With
				// any other position the page list is ignored, only shapes inside a header or
				// footer qualify, and the page number is set to 1.
				if ((pair.Value.Contains(num) & isDefaultPosition) || !isDefaultPosition)
				{
					if (!isDefaultPosition && !inHeaderFooter)
					{
						continue;
					}
					if (!isDefaultPosition)
					{
						num = 1;
					}
				}
				else
				{
					continue;
				}
				// Native is tried before Watermark, and the first implementation that yields a
				// signature wins, so each option adds at most one signature per shape.
				TextSignatureImplementation[] implementations = new TextSignatureImplementation[2]
				{
					TextSignatureImplementation.Native,
					TextSignatureImplementation.Watermark
				};
				foreach (TextSignatureImplementation textSignatureImplementation in implementations)
				{
					TextSignature signature = CreateShapeSignature(shape, text, options, textSignatureImplementation, num);
					if (signature != null)
					{
						list.Add(signature);
						flag = true;
						break;
					}
				}
			}
			// Cancellation is checked only after a shape that produced no signature.
			if (!flag && context.GetIsCanceled())
			{
				break;
			}
		}
		foreach (StructuredDocumentTag tag in document.GetChildNodes(NodeType.StructuredDocumentTag, true))
		{
			int num2 = ((collector != null) ? collector.GetStartPageIndex(tag) : 0);
			bool flag4 = false;
			string text2 = GetTagText(tag);
			if (text2 == null)
			{
				continue;
			}
			foreach (KeyValuePair<TextSearchOptions, List<int>> pair in dictionary)
			{
				// Content controls always use the page filter whatever the ShapePosition. Only a
				// plain or rich text control can become a FormField signature, which has empty
				// bounds and no name, and the first matching option wins.
				if (pair.Value.Contains(num2))
				{
					TextSearchOptions options = pair.Key;
					if (tag.SdtType == SdtType.PlainText || tag.SdtType == SdtType.RichText)
					{
						if (options.MatchesSignatureImplementation(TextSignatureImplementation.FormField) && BarcodeVerifier2.MatchSearchText(text2, options, options.MatchType, null))
						{
							TextSignature signature = ImageMatcher.CreateTextSignature(text2, options, TextSignatureImplementation.FormField, num2, default(Rectangle), string.Empty);
							list.Add(signature);
							flag4 = true;
							break;
						}
					}
				}
			}
			if (!flag4 && context.GetIsCanceled())
			{
				break;
			}
		}
		// The watermark signature is added after all shape and content control signatures.
		if (watermarkSignature != null)
		{
			list.Add(watermarkSignature);
		}
		foreach (TextSignature item2 in list)
		{
			result.AddSignature(item2);
		}
		context.LogSearchType(SignatureType.Text);
		return result;
	}

	private Rectangle GetShapeBounds(Shape shape)
	{
		// The int casts truncate position and size, so a Left of 10.7 becomes 10.
		return new Rectangle((int)shape.Left, (int)shape.Top, (int)shape.Width, (int)shape.Height);
	}

	/// <summary>
	/// Three checks run in order: the implementation allows the shape type, the option accepts the
	/// implementation, and the text matches the option. Only when all three pass is a signature
	/// built with the shape's bounds and name; otherwise the method returns null.
	/// </summary>
	private TextSignature CreateShapeSignature(Shape shape, string text, TextSearchOptions options, TextSignatureImplementation implementation, int pageNumber)
	{
		TextSignature signature = null;
		bool flag = GetShapeTypes().ContainsKey(implementation);
		if (flag)
		{
			ShapeType[] array = GetShapeTypes()[implementation];
			flag = false;
			foreach (ShapeType shapeType in array)
			{
				if (shape.ShapeType == shapeType)
				{
					flag = true;
					break;
				}
			}
		}
		if (flag)
		{
			flag = options.MatchesSignatureImplementation(implementation);
		}
		if (flag)
		{
			flag = BarcodeVerifier2.MatchSearchText(text, options, options.MatchType, null);
		}
		if (flag)
		{
			signature = ImageMatcher.CreateTextSignature(text, options, implementation, pageNumber, GetShapeBounds(shape), shape.Name);
		}
		return signature;
	}

	/// <summary>
	/// Shape types other than TextPlainText, Rectangle and TextBox return null, so Refine skips
	/// them. Rectangle and TextBox join all descendant runs, which can give an empty string.
	/// </summary>
	private string GetShapeText(Shape shape)
	{
		string result = null;
		ShapeType shapeType = shape.ShapeType;
		if (shapeType == ShapeType.TextPlainText)
		{
			result = shape.TextPath?.Text;
		}
		else if (shapeType == ShapeType.Rectangle || shapeType == ShapeType.TextBox)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (Node node in shape.GetChildNodes(NodeType.Run, true))
			{
				stringBuilder.Append(node.GetText());
			}
			result = stringBuilder.ToString();
		}
		return result;
	}

	/// <summary>
	/// Only rich and plain text controls get text. Any other control returns null and is skipped.
	/// </summary>
	private string GetTagText(StructuredDocumentTag tag)
	{
		string result = null;
		if (tag.SdtType == SdtType.RichText || tag.SdtType == SdtType.PlainText)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (Node node in tag.GetChildNodes(NodeType.Run, true))
			{
				stringBuilder.Append(node.GetText());
			}
			result = stringBuilder.ToString();
		}
		return result;
	}

	private static Dictionary<TextSignatureImplementation, ShapeType[]> GetShapeTypes()
	{
		return shapeTypes;
	}

	/// <summary>
	/// A signature is built only when the option accepts Watermark and the document's watermark
	/// type is Text. The text comes from the first native watermark entry in the walker's signature
	/// collection. If there is no such entry the text stays empty and the match check is skipped.
	/// The result sits on page 0 with zero bounds and is flagged Native.
	/// </summary>
	private TextSignature FindWatermarkSignature(SearchResultWalker walker, Document document, TextSearchOptions options)
	{
		string text = "";
		TextSignature result = null;
		TextSignatureImplementation implementation = TextSignatureImplementation.Watermark;
		WatermarkType watermarkType = WatermarkOptionsHelper.GetWatermarkType(document);
		bool flag = options.MatchesSignatureImplementation(implementation);
		if (flag)
		{
			flag = watermarkType == WatermarkType.Text;
		}
		if (flag)
		{
			foreach (SignatureMetaInfo metaInfo in walker.GetSignatureCollection().Signatures)
			{
				TextSignatureMetaInfo textMetaInfo = metaInfo as TextSignatureMetaInfo;
				if (textMetaInfo != null && WatermarkOptionsHelper.IsNativeWatermarkInfo(textMetaInfo))
				{
					text = textMetaInfo.Text;
					break;
				}
			}
			flag = text == "" || BarcodeVerifier2.MatchSearchText(text, options, options.MatchType, null);
		}
		if (flag)
		{
			result = ImageMatcher.CreateTextSignature(text, options, implementation, 0, new Rectangle(0, 0, 0, 0), string.Empty);
			result.Native = true;
		}
		return result;
	}
}
