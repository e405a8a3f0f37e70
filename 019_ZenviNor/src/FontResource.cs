/*
 * Wraps a stream in a value reader, consumes a short header, and parses the second sub-reader's
 * data as a CFF dictionary into a config accessor. HasResolvedTarget checks that accessor for
 * non-null values, and WriteTo always throws.
 */
using System;

internal sealed class FontResource : StreamWritable
{
    ValueReader2 reader;
    private readonly TableReader2 table;
    private readonly ConfigAccessor config;
    internal FontResource(BinaryStreamReader stream)
    {
        reader = new ValueReader2(stream);
        ReadHeader();
        // The first sub-reader is read past and dropped, and the table comes from the next one.
        reader.CreateSubReader();
        table = reader.CreateSubReader();
        var dictReader = new CffDictReader(table.GetData());
        config = new ConfigAccessor(dictReader.Parse());
    }
    internal bool HasResolvedTarget()
    {
        var self = this;
        return
            self
                .config.GetValues() !=
            null;
    }
    private void ReadHeader()
    {
        var self = this;
        short first = self
            .reader.ReadSignedByte();
        var other = this;
        other
            .reader.ReadSignedByte();
        reader.ReadSignedByte();
        reader.ReadSmallValue();
    }
    internal override void WriteTo(CadBinaryWriter2 writer)
    {
        throw new NotImplementedException("NXOpenImage not supported.");
    }
}
