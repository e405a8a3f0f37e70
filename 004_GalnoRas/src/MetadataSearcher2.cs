/*
 * Gathers spreadsheet document properties that match metadata search options and adds them to a
 * search result as signatures. Refine does this only when the walker is a SearchContext whose
 * workbook is not null. For each MetadataSearchOptions, built-in properties are scanned only when
 * requested, while custom properties are always scanned. Every match goes through
 * AddMatchingProperty and AddProperty, which keep at most one signature per property name. After
 * the loop, the gathered signatures are copied into the result and the metadata search type is
 * logged.
 */
using Aspose.Cells;
using Aspose.Cells.Properties;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class MetadataSearcher2 : TypeCache<MetadataSearcher2>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		if (walker is SearchContext context)
		{
			Workbook workbook = context.GetWorkbook();
			if (workbook != null)
			{
				MetadataSignatureCollection metadataSignatureCollection = new MetadataSignatureCollection();
				foreach (SearchOptions option in walker.GetTarget().GetOptions())
				{
					if (option is MetadataSearchOptions metadataSearchOptions)
					{
						if (metadataSearchOptions.IncludeBuiltinProperties)
						{
							foreach (DocumentProperty builtInDocumentProperty in workbook.BuiltInDocumentProperties)
							{
								if (metadataSearchOptions.MatchesSignature(metadataSignatureCollection, builtInDocumentProperty.Name))
								{
									AddMatchingProperty(metadataSearchOptions, metadataSignatureCollection, builtInDocumentProperty);
								}
							}
						}
						foreach (DocumentProperty customDocumentProperty in workbook.CustomDocumentProperties)
						{
							if (metadataSearchOptions.MatchesSignature(metadataSignatureCollection, customDocumentProperty.Name))
							{
								AddMatchingProperty(metadataSearchOptions, metadataSignatureCollection, customDocumentProperty);
							}
						}
					}
					// Cancellation is checked only after an option has been fully scanned.
					// Signatures gathered before the break are still added to the result below.
					if (context.GetIsCanceled())
					{
						break;
					}
				}
				foreach (MetadataSignature item in metadataSignatureCollection)
				{
					result.AddSignature(item);
				}
				context.LogSearchType(SignatureType.Metadata);
			}
		}
		return result;
	}

	internal static void AddMatchingProperty(MetadataSearchOptions options, MetadataSignatureCollection collection, DocumentProperty property)
	{
		SpreadsheetMetadataSignature spreadsheetMetadataSignature = AddProperty(collection, property);
		// A null result means the name was already collected. The options are set only on a newly
		// added signature, so the first matching option keeps it.
		if (spreadsheetMetadataSignature != null)
		{
			spreadsheetMetadataSignature.SetSearchOptions(options);
		}
	}

	internal static SpreadsheetMetadataSignature AddProperty(MetadataSignatureCollection collection, DocumentProperty source)
	{
		SpreadsheetMetadataSignature spreadsheetMetadataSignature = null;
		// Signatures are deduplicated by property name. If a built-in property and a custom
		// property share a name, only the one scanned first, the built-in one when built-ins are
		// included, is kept.
		if (!collection.Contains(source.Name))
		{
			spreadsheetMetadataSignature = CreateSignatureFromProperty(source);
			collection.Add(spreadsheetMetadataSignature);
		}
		return spreadsheetMetadataSignature;
	}

	internal static SpreadsheetMetadataSignature CreateSignatureFromProperty(DocumentProperty source)
	{
		SpreadsheetMetadataSignature spreadsheetMetadataSignature = new SpreadsheetMetadataSignature(source.Name);
		// The stored value's type follows the property type: Number becomes an int and Double a
		// double. Blob and any unlisted type fall back to the string form.
		switch (source.Type)
		{
		case PropertyType.Boolean:
			spreadsheetMetadataSignature.Value = source.ToBool();
			break;
		case PropertyType.Blob:
			spreadsheetMetadataSignature.Value = source.ToString();
			break;
		case PropertyType.DateTime:
			spreadsheetMetadataSignature.Value = source.ToDateTime();
			break;
		case PropertyType.Double:
			spreadsheetMetadataSignature.Value = source.ToDouble();
			break;
		case PropertyType.Number:
			spreadsheetMetadataSignature.Value = source.ToInt();
			break;
		case PropertyType.String:
			spreadsheetMetadataSignature.Value = source.ToString();
			break;
		default:
			spreadsheetMetadataSignature.Value = source.ToString();
			break;
		}
		return spreadsheetMetadataSignature;
	}
}
