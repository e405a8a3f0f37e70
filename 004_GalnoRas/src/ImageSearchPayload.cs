/*
 * Holds one image-search record behind a file header of kind ImageSearch: an image id, a search
 * result, match indexes, the query image and the options used. One constructor builds it from
 * values. The other reads the fields from a stream after the caller has read the header and passed
 * it in. Serialize writes the header and then the same five fields in the same order, so the
 * stream constructor reads back what Serialize wrote. The setters are private and are called only
 * from the constructors.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System;
using System.IO;

internal sealed class ImageSearchPayload : ContentSerializer
{
    private System.Guid imageId;
    private GalnoRas.Search.Results.ImageSearchResult searchResult;
    private int[] matchIndexes;
    private GalnoRas.Search.Common.SearchImage queryImage;
    private GalnoRas.Search.Options.ImageSearchOptions searchOptions;

    /// <summary>
    /// The four header integers go straight into FileHeader, paired with RecordKind2.ImageSearch.
    /// </summary>
    public ImageSearchPayload(int headerA, int headerB, int headerC, int headerD, System.Guid imageId, GalnoRas.Search.Results.ImageSearchResult searchResult, int[] matchIndexes, GalnoRas.Search.Common.SearchImage queryImage, GalnoRas.Search.Options.ImageSearchOptions searchOptions) : base(new FileHeader(headerA, headerB, headerC, headerD, RecordKind2.ImageSearch))
    {
        SetImageId(imageId);
        SetSearchResult(searchResult);
        SetMatchIndexes(matchIndexes);
        SetQueryImage(queryImage);
        SetSearchOptions(searchOptions);
    }
    public ImageSearchPayload(FileHeader header, System.IO.Stream stream) : base(header)
    {
        // Read order must match Serialize: guid, result, int array, query image, options. Changing
        // the order on either side breaks the round trip.
        SetImageId(BinarySerializer.ReadGuid(stream));
        SetSearchResult(new GalnoRas.Search.Results.ImageSearchResult(stream));
        SetMatchIndexes(BinarySerializer.ReadInts(stream));
        SetQueryImage(new GalnoRas.Search.Common.SearchImage(stream));
        SetSearchOptions(new GalnoRas.Search.Options.ImageSearchOptions(stream));
    }
    public System.Guid GetImageId()
    {
        return this.imageId;
    }
    private void SetImageId(System.Guid value)
    {
        this.imageId = value;
    }
    public GalnoRas.Search.Results.ImageSearchResult GetSearchResult()
    {
        return this.searchResult;
    }
    private void SetSearchResult(GalnoRas.Search.Results.ImageSearchResult value)
    {
        this.searchResult = value;
    }
    public int[] GetMatchIndexes()
    {
        return this.matchIndexes;
    }
    private void SetMatchIndexes(int[] value)
    {
        this.matchIndexes = value;
    }
    public GalnoRas.Search.Common.SearchImage GetQueryImage()
    {
        return this.queryImage;
    }
    private void SetQueryImage(GalnoRas.Search.Common.SearchImage value)
    {
        this.queryImage = value;
    }
    public GalnoRas.Search.Options.ImageSearchOptions GetSearchOptions()
    {
        return this.searchOptions;
    }
    private void SetSearchOptions(GalnoRas.Search.Options.ImageSearchOptions value)
    {
        this.searchOptions = value;
    }
    public override void Serialize(System.IO.Stream stream)
    {
        // The header is written here but read by the caller, since the stream constructor receives
        // it as a parameter. The query image is written through WriteSignature and read back by
        // the SearchImage stream constructor.
        GetHeader().Save(stream);
        BinarySerializer.Write(this.GetImageId(), stream);
        GetSearchResult().Serialize(stream);
        BinarySerializer.Write(this.GetMatchIndexes(), stream);
        GetQueryImage().WriteSignature(stream);
        GetSearchOptions().Serialize(stream);
    }
}
