/*
 * Adds metadata signatures for document properties to a search result. Refine acts only when the
 * walker is also a search context that has a document. For each metadata search option it scans
 * the built-in properties when that option enables them, and the custom properties in every case.
 * Each property whose name matches gets a signature built from its typed value, added once per
 * name and tagged with the first option that matched it. The collected signatures are then copied
 * into the result and the metadata search type is logged.
 */
using System;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Properties;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SearchResultCollector : TypeCache<SearchResultCollector>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		var context = walker as ISearchContext;
        if (context != null)
		{
            var doc = context.GetDocument();
            if (doc != null)
			{
                // One collection spans all options, so a property name matched by several options
                // still yields a single signature.
                var metadataSignatures = new MetadataSignatureCollection();
                var searchOptionsList = walker.GetTarget().GetSearchOptions();
                foreach (SearchOptions searchOption in searchOptionsList)
				{
                    if (searchOption is MetadataSearchOptions searchTextOptions)
					{
                        if (searchTextOptions.IncludeBuiltinProperties)
						{
                            foreach (DocumentProperty documentProperty in doc.BuiltInDocumentProperties)
							{
                                if (searchTextOptions.MatchesSignature(metadataSignatures, documentProperty.Name))
                                {
                                    SearchResultCollector.AddMatchingProperty(searchTextOptions, metadataSignatures, documentProperty);
                                }
							}
						}
                        foreach (DocumentProperty documentProperty in doc.CustomDocumentProperties)
						{
                            if (searchTextOptions.MatchesSignature(metadataSignatures, documentProperty.Name))
                            {
                                SearchResultCollector.AddMatchingProperty(searchTextOptions, metadataSignatures, documentProperty);
                            }
						}
					}
                    // Cancellation is checked only after an option's scan finishes, and the
                    // signatures found so far are still added to the result.
                    if (context.GetIsCanceled())
					{
                        break;
					}
				}
                foreach (MetadataSignature item in metadataSignatures)
				{
                    result.AddSignature(item);
				}
                // This is logged whenever a document is present, even if no property matched.
                context.LogSearchType(SignatureType.Metadata);
			}
		}
        return result;
	}

	internal static WordProcessingMetadataSignature AddPropertySignature(MetadataSignatureCollection collection, DocumentProperty documentProperty)
	{
		WordProcessingMetadataSignature metadataSignature = null;
        // A name already in the collection returns null, which AddMatchingProperty treats as
        // nothing to tag, so the first option keeps its signature.
        if (!collection.Contains(documentProperty.Name))
		{
			metadataSignature = SearchResultCollector.CreatePropertySignature(documentProperty);
			collection.Add(metadataSignature);
		}
        return metadataSignature;
	}

	internal static void AddMatchingProperty(MetadataSearchOptions metadataSearchOptions, MetadataSignatureCollection collection, DocumentProperty documentProperty)
	{
		WordProcessingMetadataSignature metadataSignature = SearchResultCollector.AddPropertySignature(collection, documentProperty);
        if (metadataSignature != null)
		{
            metadataSignature.SetSearchOptions(metadataSearchOptions);
		}
	}

	internal static WordProcessingMetadataSignature CreatePropertySignature(DocumentProperty property)
	{
		var metadataSignature = new WordProcessingMetadataSignature(property.Name);
		// Booleans, byte arrays, dates, doubles and numbers keep typed values; object arrays,
		// string arrays, strings and other kinds are stored as ToString text. Any type outside
		// these cases leaves Value unset.
		switch (property.Type)
		{
			case PropertyType.Boolean:
				metadataSignature.Value = property.ToBool();
				break;
			case PropertyType.ByteArray:
				metadataSignature.Value = property.ToByteArray();
				break;
			case PropertyType.DateTime:
				metadataSignature.Value = property.ToDateTime();
				break;
			case PropertyType.Double:
				metadataSignature.Value = property.ToDouble();
				break;
			case PropertyType.Number:
				metadataSignature.Value = property.ToInt();
				break;
			case PropertyType.ObjectArray:
				metadataSignature.Value = property.ToString();
				break;
			case PropertyType.Other:
				metadataSignature.Value = property.ToString();
				break;
			case PropertyType.String:
				metadataSignature.Value = property.ToString();
				break;
			case PropertyType.StringArray:
				metadataSignature.Value = property.ToString();
				break;
		}
        return metadataSignature;
	}
}
