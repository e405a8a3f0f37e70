/*
 * Adds metadata signatures to a search result by reading the property items of an image loaded
 * from the walker's input stream. For each MetadataSearchOptions entry, every property item
 * becomes an ImageMetadataSignature that is kept only if no signature of that name was collected
 * before. The collected set is added to the result once all options are processed or the walk is
 * canceled.
 */
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Drawing.Imaging;
using SearchOptions = GalnoRas.Signature.Options.SearchOptions;

/// <summary>
/// Extracts metadata information from image file
/// </summary>
sealed class MetadataSearchProcessor : TypeCache<MetadataSearchProcessor>, ISearchRefiner
{
    public SearchResult Refine(SearchResult result, SearchResultWalker walker)
    {
        // Without a walker, an input or any search options, the result comes back unchanged and no
        // search type is logged.
        if (walker != null && walker.GetProcessInput() != null && walker.GetTarget().aezy().Count > 0)
        {
            System.Drawing.Image image = System.Drawing.Image.FromStream(walker.GetProcessInput().bvbx());
            if (image != null)
            {
                using (image)
                {
                    MetadataSignatureCollection metadataSignatureCollection = new MetadataSignatureCollection();
                    foreach (SearchOptions searchOption in walker.GetTarget().aezy())
                    {
                        if (searchOption is MetadataSearchOptions searchOptions)
                        {
                            foreach (PropertyItem propertyItem in image.PropertyItems)
                            {
                                AddMetadataSignature(searchOptions, metadataSignatureCollection, propertyItem);
                            }
                        }

                        // Cancellation is checked once per option, after all its property items;
                        // signatures collected up to then are still added to the result.
                        if (walker.GetIsCanceled())
                        {
                            break;
                        }
                    }
                    foreach (MetadataSignature signature in metadataSignatureCollection)
                    {
                        result.AddSignature(signature);
                    }
                }
                // Logged whenever an image was loaded, even if none of the options was a metadata
                // option.
                walker.LogSearchType(SignatureType.Metadata);
            }
        }
        return result;
    }

    internal static void AddMetadataSignature(MetadataSearchOptions searchOptions, MetadataSignatureCollection metadataSignatureCollection, PropertyItem propertyItem)
    {
        try
        {
            var imageMetadataSignature = CreateSignature(searchOptions.GetSignatureSettings(), propertyItem);

            // Existing names win, so with several metadata options the first option that produces
            // a given name keeps its signature.
            if (!metadataSignatureCollection.Contains(imageMetadataSignature.Name))
            {
                imageMetadataSignature.SetSearchOptions(searchOptions);
                metadataSignatureCollection.Add(imageMetadataSignature);
            }
        }
        catch (Exception)
        {
            // Skip unsupported metadata
        }
    }

    internal static ImageMetadataSignature CreateSignature(SignatureSettings settings, PropertyItem propertyItem)
    {
        return new ImageMetadataSignature(propertyItem, settings);
    }
}
