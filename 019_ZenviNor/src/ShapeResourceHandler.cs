/*
 * Reads a shape resource from a binary stream. It reads a header, builds decoders from a chunk
 * reader, and parses the symbol bytes of the second decoder into a list of double values that it
 * keeps in a cache. HasData reports whether that parse left any cached values.
 */
using System;

internal sealed class ShapeResourceHandler : DataBlockWriter
{
  private ChunkReader7 reader;
  private readonly HuffmanTable3 symbolTable;
  private readonly DoubleListCache valueCache;

  internal ShapeResourceHandler(EndianBinaryReader input)
  {
    this.reader = new ChunkReader7(input);
    this.ReadHeader();
    // This first decoder is not kept; only the symbols of the second decoder feed the value cache.
    this.reader.CreateDecoder();
    this.symbolTable = this.reader.CreateDecoder();
    this.valueCache = new DoubleListCache(new CharStringParser(this.symbolTable.GetSymbolBytes()).ParseAll());
  }

  internal bool HasData() => this.valueCache.GetCachedValues() != null;

  private void ReadHeader()
  {
    // The three short header values and the packed byte are read but not stored, and the
    // constructor reads them before creating the decoders.
    this.reader.ReadShortFromByte();
    this.reader.ReadShortFromByte();
    this.reader.ReadShortFromByte();
    this.reader.ReadPackedByte();
  }

  internal override void WriteBlock(BinaryPayloadWriter3 writer)
  {
    throw new NotImplementedException(ResourceStrings2.GetString(-923522326));
  }
}
