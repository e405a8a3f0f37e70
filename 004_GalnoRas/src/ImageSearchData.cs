/*
 * Carries one image-search record, made of an identifier, an array of result indexes, the searched
 * image and its options, behind a FileHeader tagged as an image search. One constructor builds the
 * record from values. The other reads the fields from a stream whose header has already been
 * parsed. Serialize writes the header and then the fields in the order that constructor reads
 * them.
 */
using System;
using System.IO;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class ImageSearchData : ContentSerializer
{
    private Guid _identifier;
    private int[] _resultIndexes;
    private SearchImage _image;
    private ImageSearchOptions _options;

    public ImageSearchData(
        int value1,
        int value2,
        int value3,
        int value4,
        Guid identifier,
        int[] resultIndexes,
        SearchImage image,
        ImageSearchOptions options)
        : base(new FileHeader(value1, value2, value3, value4, RecordKind2.ImageSearch))
    {
        _identifier = identifier;
        _resultIndexes = resultIndexes;
        _image = image;
        _options = options;
    }

    /// <summary>
    /// The read order here (identifier, indexes, image, options) must stay in step with Serialize,
    /// which writes them after the header.
    /// </summary>
    public ImageSearchData(FileHeader header, Stream stream)
        : base(header)
    {
        _identifier = BinarySerializer.ReadGuid(stream);
        _resultIndexes = BinarySerializer.ReadInts(stream);
        _image = new SearchImage(stream);
        _options = new ImageSearchOptions(stream);
    }

    public Guid GetIdentifier()
    {
        return _identifier;
    }

    public int[] GetResultIndexes()
    {
        return _resultIndexes;
    }

    public SearchImage GetImage()
    {
        return _image;
    }

    public ImageSearchOptions GetOptions()
    {
        return _options;
    }

    public override void Serialize(Stream stream)
    {
        GetHeader().Save(stream);
        BinarySerializer.Write(GetIdentifier(), stream);
        BinarySerializer.Write(GetResultIndexes(), stream);
        GetImage().WriteSignature(stream);
        GetOptions().Serialize(stream);
    }
}
